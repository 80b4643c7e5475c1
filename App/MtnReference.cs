/*
 * Pairs a name with a module and table number; name and table are fixed at construction while
 * Module stays settable, and ToString renders module 3, table 7, name x as "Mt 3/7 (x)".
 */
using System;

using GARDEZO.Core.Common.Reference;

namespace App
{
    public class MtnReference : IMtnReference, IMtReference, INameReference
    {
        public MtnReference(string name, short module = 0, short table = 0)
        {
            this.Module                 = module;
            this.Table                  = table;
            this.Name                   = name;
        }

        #region IMtReference, INameReference
        public short Module { get; set; }
        public short Table { get; private set; }
        public string Name { get; private set; }

        public override string ToString()
        {
            return String.Format("Mt {0}/{1} ({2})", this.Module, this.Table, this.Name);
        }
        #endregion
    }
}
