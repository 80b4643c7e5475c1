using System;

namespace App.Background
{
    public interface IFileDialogService
    {
        Boolean ShowDialog(out String fileName, String title, String filterDescription, String fileExtension);
    }
}
