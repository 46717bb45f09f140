using System;
using System.Data.SqlClient;

using HARDMonitor.IO.Logger;
using HARDMonitor.Properties;

namespace HARDMonitor
{
    /// <summary>
    /// Represents a pseudo (non real) table definition.
    /// </summary>
    public class PseudoTableDefinition
    {
        #region Constructors

        /// <summary>
        /// Create an instance of the PseudoTableDefinition class.
        /// </summary>
        public PseudoTableDefinition()
        {
        }

        /// <summary>
        /// Create an instance of the PseudoTableDefinition class.
        /// </summary>
        /// <param name="paramTableName">The name of the table.</param>
        /// <param name="paramColumnNamesArray">The names of the table columns.</param>
        public PseudoTableDefinition(string paramTableName, string[] paramColumnNamesArray)
        {
            // Any exception, such as a null column array, is discarded. In that case TableName is
            // already set and the columns stay the empty array from the field initializer.
            try
            {
                TableName = paramTableName;
                m_strarrTableColumnsNames = new string[paramColumnNamesArray.Length];
                Array.Copy(paramColumnNamesArray, m_strarrTableColumnsNames, paramColumnNamesArray.Length);
            }
            catch (Exception)
            {
            }
        }
        #endregion

        /// <summary>
        /// Adds a new column to the psuedo table.
        /// </summary>
        /// <param name="strparamColumnName">The name of the column to add.</param>
        public void AddColumn(string strparamColumnName)
        {
            try
            {
                // Array.Resize copies into a new array one element longer on each call. Arrays
                // previously returned by GetColumnsArray do not see the added column.
                Array.Resize<string>(ref m_strarrTableColumnsNames, m_strarrTableColumnsNames.Length + 1);
                m_strarrTableColumnsNames[m_strarrTableColumnsNames.Length - 1] = strparamColumnName;
            }
            catch (Exception ex)
            {
                SingleLogger.singleLogger.Log("HARDMonitor Service Library", ex.Message, Logger.Name(Logger.Severity.Warning));
            }
        }

        /// <summary>
        /// Gets the array of table columns.
        /// </summary>
        /// <returns>The names of the table columns.</returns>
        public string[] GetColumnsArray()
        {
            // Returns the internal array itself, so changes made by the caller alter this
            // definition.
            return m_strarrTableColumnsNames;
        }

        /// <summary>
        /// Gets or sets the name of the table.
        /// </summary>
        public string TableName
        {
            get { return m_strTableName; }
            set { m_strTableName = value; }
        }

        #region Private Members
        private string[] m_strarrTableColumnsNames = new string[0];
        private string m_strTableName = "";
        #endregion
    }
}
