/*
 * Represents one drive parameter address that can be read through several reference interfaces,
 * each of which packs its own fields into the same four integer slots. Each constructor fills the
 * slots for one addressing form and records that form in ReferenceType. The forms are FC
 * parameter, power-unit variable, index, id, module/table/row and name. The typed properties are
 * views that cast those slots, so reading through another form's properties reinterprets the same
 * numbers. ToString picks its format from ReferenceType and from the id marker values held in the
 * slots.
 */
using System;
using System.Linq;

using GARDEZO.Core.Common.Reference;

namespace App
{
    public class DdcpParameterAddress : IReference, IIdOrIndexReference, IIdReference, IIndexReference, IMtrReference, IMtReference, IDdcpReference, IFcReference, IPMVReference, INameReference, IMtlReference
    {
        /// <summary>
        /// Stored in Module by the id constructor; together with Table equal to NO_MODULE it marks
        /// an id-based address for IsMenuReference and Id.
        /// </summary>
        private const short IDENTIFIER = -2;

        private const short NO_MODULE = 0;

        /// <summary>
        /// Shared storage: _first holds Module, Index, ParameterOrMenuNumber or PowerUnitNumber;
        /// _second holds Table, Slot, ParameterIndex or PowerUnitModule; _third holds Row
        /// (Language), ParameterSetup or PowerUnitVariable; _fourth holds only LastParameterIndex.
        /// Values are stored as int and narrowed on read, so a ParameterOrMenuNumber of 40000 reads
        /// back through Module as -25536.
        /// </summary>
        private int _first;
        private int _second;
        private int _third;
        private int _fourth;

        #region Constructors
        public DdcpParameterAddress(ushort no, byte index = 0, byte setup = 0, byte lastIndex = 0, bool allIndices = false)
        {
            this.ParameterOrMenuNumber = no;
            this.ParameterIndex        = index;
            this.ParameterSetup         = setup;
            this.LastParameterIndex     = lastIndex;
            this.AllIndices             = allIndices;
            
            this.ReferenceType          = typeof(IFcReference);
        }

        public DdcpParameterAddress(byte unitNo, byte module, byte variable)
        {
            this.PowerUnitNumber       = unitNo;
            this.PowerUnitModule       = module;
            this.PowerUnitVariable     = variable;
            
            this.ReferenceType          = typeof(IPMVReference);
        }

        public DdcpParameterAddress(short index, bool system, byte slot = 0)
        {
            this.Slot                   = slot;
            this.Index                  = index;
            this.IsSystemIndex          = system;

            this.ReferenceType          = typeof(IIndexReference);
        }

        /// <summary>
        /// Chains to the (short, short, short) constructor, so Module becomes -2, Table 0 and Row
        /// the id. That call sets ReferenceType from the row, and the value is then replaced here
        /// by IIdReference. For id 15, Id returns 15 and ToString gives "Mt 15".
        /// </summary>
        public DdcpParameterAddress(short id) : this(DdcpParameterAddress.IDENTIFIER, DdcpParameterAddress.NO_MODULE, id)
        {
            this.ReferenceType          = typeof(IIdReference);
        }

        public DdcpParameterAddress(short module, short table, short row= 0)
        {
            this.Module                 = module;
            this.Table                  = table;
            this.Row                    = row;

            // The type is fixed here from the constructor's row; setting Language later does not
            // change it, so an address built with row 0 stays IMtReference.
            this.ReferenceType          = (this.Row == 0) ? typeof(IMtReference) : typeof(IMtrReference);
        }

        /// <summary>
        /// Leaves all four slots at zero, so every numeric property reads 0 and ToString prints
        /// "Mt/r 0/0/0".
        /// </summary>
        public DdcpParameterAddress(string name)
        {
            this.Name                   = name;

            this.ReferenceType          = typeof(INameReference);
        }
        #endregion

        #region Member
        #region IMtrReference, IMtReference
        public short Module
        {
            get { return (short)_first; }
            set { _first = value; }
        }
        public short Table
        {
            get { return (short)_second; }
            private set { _second = value; }
        }
        public short Row
        {
            get { return (short)_third; }
            private set { _third = value; }
        }

        public short Language { 
            get { return this.Row; }
            set { this.Row = value;}
        }
        #endregion
		
        #region IMtnReference
        /// <summary>
        /// Returns the row only when the slots carry the id marker; any other address yields 0,
        /// whatever ReferenceType says.
        /// </summary>
        public short Id { get { return (this.IsMenuReference) ? (this.Row) : ((short)0); } }
        #endregion

        #region IIndexReference
        public short Index
        {
            get { return (short)_first; }
            set { _first = value; }
        }
        public byte Slot
        {
            get { return (byte)_second; }
            set { _second = value; }
        }

        public bool IsSystemIndex { get; private set; }
        public bool AllIndices { get; set; }
        #endregion

        #region IFcReference
        public ushort ParameterOrMenuNumber
        {
            get { return (ushort)_first; }
            private set { _first = value; }
        }
        public byte ParameterIndex
        {
            get { return (byte)_second; }
            private set { _second = value; }
        }
        public byte ParameterSetup
        {
            get { return (byte)_third; }
            private set { _third = value; }
        }
        public byte LastParameterIndex
        {
            get { return (byte)_fourth; }
            set { _fourth = value; }
        }
        #endregion

        #region IPMVReference
        public byte PowerUnitNumber
        {
            get { return (byte)_first; }
            private set { _first = value; }
        }
        public byte PowerUnitModule
        {
            get { return (byte)_second; }
            private set { _second = value; }
        }
        public byte PowerUnitVariable
        {
            get { return (byte)_third; }
            private set { _third = value; }
        }

        #endregion

        #region INameReference
        public string Name { get; private set; }
        #endregion

        public Type ReferenceType { get; private set; }

        /// <summary>
        /// Checks slot values, not ReferenceType, so an index address with Index -2 and Slot 0 also
        /// satisfies it.
        /// </summary>
        private bool IsMenuReference
        {
            get { return this.Module == DdcpParameterAddress.IDENTIFIER && this.Table == DdcpParameterAddress.NO_MODULE; }
        }
        #endregion

        #region Methods
        public override String ToString()
        {
            // The checks run in order: FC and index types first, then the id marker. Everything
            // else, including module/table/row, power-unit and name forms, falls through to the
            // Mt/r format of the first three slots.
            if (this.ReferenceType == typeof(IFcReference))
            {
                // Index 0 gives the short form: for example, number 100 with setup 1 prints
                // "FC_REF(100 SET 1)". A nonzero index adds IDX and LAST.
                return this.ParameterIndex == 0
                    ? String.Format("FC_REF({0} SET {1})", this.ParameterOrMenuNumber, this.ParameterSetup)
                    : String.Format("FC_REF({0} IDX {1} SET {2} LAST {3})",
                    this.ParameterOrMenuNumber, this.ParameterIndex, this.ParameterSetup, this.LastParameterIndex);
            }

            if (this.ReferenceType == typeof(IIndexReference))
            {
                return String.Format("Index {0} Slot {1} IsSystemIndex = {2}", this.Index, this.Slot, this.IsSystemIndex);
            }

            if (this.IsMenuReference)
            {
                return String.Format("Mt {0}", this.Id);
            }

            return String.Format("Mt/r {0}/{1}/{2}", this.Module, this.Table, this.Row);
        } 
        #endregion
    }
}
