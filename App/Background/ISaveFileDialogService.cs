using System;

namespace App.Background
{
    public interface ISaveFileDialogService
    {
        Boolean PromptForSaveFile(out String fileName, String initialFileName, String title, String filterDescription, String filterPattern);
    }
}
