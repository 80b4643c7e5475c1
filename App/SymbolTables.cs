/*
 * Static lookup tables that map node names to small integer indices, shared by the whole process.
 */
using System.Collections.Generic;

namespace App
{
    internal class SymbolTables
    {
        /// <summary>
        /// Several keys share an index, such as Device and Module at 0 and Application and Firmware
        /// at 1, so an index does not lead back to one name.
        /// </summary>
        internal static Dictionary<string, int> VarIndexes = new Dictionary<string, int>()
        {
            { NodeNames.MDB_Device, 0 },
            { NodeNames.MDB_Module, 0 },
            { NodeNames.MDB_Application, 1 },
            { NodeNames.MDB_Firmware, 1 },
            { NodeNames.MDB_Board, 2 },
            { NodeNames.MDB_Variables, 3 },
            { NodeNames.MDB_OptVariables, 4 },
            { NodeNames.MDB_Version, 5 }
        };
        /// <summary>
        /// A collection initializer throws on a duplicate key, which fails type initialization, so
        /// every NodeNames key here must be distinct.
        /// </summary>
        internal static Dictionary<string, int> FieldIndexes = new Dictionary<string, int>()
        {
            { NodeNames.MDB_TargetConfig, 0 },
            { NodeNames.MDB_HW, 1 },
            { NodeNames.MDB_SW, 2 },
            { NodeNames.MDB_UnitConfig, 3 }
        };
    }
}
