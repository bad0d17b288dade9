/*
 * Reports a failure together with a row number; the two shorter constructors chain into the
 * three-argument one with row 0 and no inner exception, so RowNumber reads 0 whenever no row was
 * given.
 */
using System;
using System.Data.SqlClient;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Web.Hosting;
using System.Xml.Schema;

namespace BeldeRen
{
    /// <exception cref="PartImporterException"> on parse error in files.</exception>
    public class PartImporterException : Exception
    {
        private int rowNo;

        public PartImporterException(string msg)
            : this(msg, 0, null)
        {
        }

        public PartImporterException(string msg, int rowNo)
            : this(msg, rowNo, null)
        {
        }

        public PartImporterException(string msg, int rowNo, Exception inner)
            : base(msg, inner)
        {
            this.rowNo = rowNo;
        }

        public int RowNumber
        {
            get
            {
                return rowNo;
            }
        }
    }
}
