/*
 * Contract for a typed value item with get and set, refresh and commit, byte and text views, a
 * payload-source binding, and change, update and delete events.
 */
namespace App
{
    using System;

    public interface IDataItem
    {
        Type GetValueType();
        object GetValue();
        void SetValue(object value);
        void Refresh();
        void Commit();
        event ErrorHandler ValueChanged;
        event EventHandler Updated;
        event EventHandler Deleted;
        byte[] GetBytes();
        void Bind(IPayloadSource source);
        string GetText();
    }
}
