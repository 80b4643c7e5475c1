/*
 * Provides static conversions between byte arrays and tables, plus range checks on short codes and
 * on the Table and Module fields of references. FromBinary and ToBinary go through TableFile's
 * text format. WrapBinaryTable and GetBinaryOfTable use BinaryTable's header-plus-data layout
 * instead.
 */
using System.IO;
using System.Collections.Generic;
using GARDEZO.Core.Common.File;
using GARDEZO.Core.Platform.Data.DataTable;
using GARDEZO.Core.Common.Reference;

namespace App {
    public static class TableSerializer {
        public static IDataTable FromBinary(byte[] bytes) {
            TableFile stream = new TableFile(new MemoryStream(bytes));

            // Only the first parsed table is returned, and any further tables in the bytes are
            // ignored.
            return stream.TableList[0];
        }

        public static IDataTable WrapBinaryTable(byte[] bytes) {
            return new BinaryTable(bytes);
        }

        public static byte[] ToBinary(IDataTable table) {
            // The single table is placed in a one-element list, so the output holds just that
            // table. TableFile's writer casts each table to TextTable.
            TableFile stream = new TableFile(new List<IDataTable>() { table });
            var csv = stream.AsBinary;
            return csv;
        }

        public static byte[] GetBinaryOfTable(IDataTable table) {
            // The cast throws InvalidCastException unless the table is a BinaryTable.
            return ((BinaryTable)table).ToBinary();
        }
    }

    public static class ReferenceRanges {
        public static bool IsCodeBetween430And500(short code) {
            if (code >= 430 && code <= 500) {
                return true;
            }
            return false;
        }


        public static bool IsCodeBetween79And80(short code) {
            if (code >= 79 && code <= 80) {
                return true;
            }
            return false;
        }


        public static bool IsCode84(short code) {
            return code == 84;
        }


        /// <summary>
        /// Accepts 79, 80, 84 and 430 through 500, all inclusive. For example, 80 and 450 return
        /// true, while 81 and 501 return false.
        /// </summary>
        public static bool IsCodeAccepted(short code) {
            return IsCodeBetween79And80(code) || IsCode84(code) || IsCodeBetween430And500(code);
        }


        /// <summary>
        /// Returns false only when Table is between 14000 and 14999 and Module is 80. For example,
        /// Table 14500 with Module 80 gives false, Module 81 gives true, and Table 15000 gives true
        /// for any Module.
        /// </summary>
        public static bool IsReferenceOutsideExcludedRange(IMtReference reference) {
            if (reference.Table >= 14000 && reference.Table <= 14999) {
                return (reference.Module != 80);
            }
            return true;
        }


        /// <summary>
        /// Both ranges are inclusive, so 98, 199, 14000 and 20000 pass, while 200 and 13999 fail.
        /// </summary>
        public static bool IsValidTableReference(IMtrReference reference) {
            return (reference.Table >= 98 && reference.Table <= 199) || (reference.Table >= 14000 && reference.Table <= 20000);
        }


        /// <summary>
        /// Returns true when Module falls in any of the listed inclusive ranges or equals 73. For
        /// example, 45, 145 and 200 pass, while 48, 74 and 300 fail.
        /// </summary>
        public static bool IsValidModuleReference(IMtReference reference) {
            return (reference.Module >= 40 && reference.Module <= 47) || (reference.Module >= 55 && reference.Module <= 59) || (reference.Module >= 75 && reference.Module <= 79) || (reference.Module >= 80 && reference.Module <= 82) || (reference.Module >= 85 && reference.Module <= 89) || (reference.Module >= 95 && reference.Module <= 99) || (reference.Module >= 135 && reference.Module <= 139) || (reference.Module >= 140 && reference.Module <= 144) || (reference.Module >= 145 && reference.Module <= 145) || (reference.Module >= 172 && reference.Module <= 299) || (reference.Module >= 100 && reference.Module <= 104) || (reference.Module >= 113 && reference.Module <= 121) || (reference.Module >= 151 && reference.Module <= 157) || (reference.Module >= 346 && reference.Module <= 350) || reference.Module == 73;
        }


        public static bool IsModuleIn172To299(IMtReference reference) {
            return reference.Module >= 172 && reference.Module <= 299;
        }

    }
}
