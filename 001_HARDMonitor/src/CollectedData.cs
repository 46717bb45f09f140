using System;

namespace HARDMonitor
{
    /// <summary>
    /// Compacts the result produced by the computer queries.
    /// It is supplied in the form of a collection of objects indentified by their names, and having as many elements as indicated by poolingFieldName.
    /// Indentified parameters are given by poolingFieldName.
    /// </summary>
    /// <remarks>
    /// NOTE: CollectMoment is already taken Universally from the UTC over the system's time!
    /// </remarks>
    public sealed class CollectedData
    {
        #region Private instances

        private DateTime m_dtCollectMoment;
        private PropertyValuePairCollection m_columnNamesAndValues;

        private bool m_boolArchive;

        #endregion

        #region Public instances

        /// <summary>
        /// External identificator for the collected data.
        /// </summary>
        public readonly string computerIdentificator;

        #endregion

        #region Constructors (including default constructor)

        /// <summary>
        /// Main constructor for the storage class for collected data.
        /// </summary>
        /// <param name="computerIdentificator">External identificator for the collected data.</param>
        /// <param name="collectMoment">The moment when information is first collected (metadata).</param>
        /// <param name="columnNamesAndValues">Values with their respecting property names.</param>
        public CollectedData(string computerIdentificator, DateTime collectMoment, PropertyValuePairCollection columnNamesAndValues) :
            this(computerIdentificator, columnNamesAndValues)
        {
            m_dtCollectMoment = collectMoment;
        }

        /// <summary>
        /// Collection of data with their respecting property names.
        /// </summary>
        /// <param name="computerIdentificator">External identificator for the collected data.</param>
        /// <param name="columnNamesAndValues">Values with their respecting property names.</param>
        public CollectedData(string computerIdentificator, PropertyValuePairCollection columnNamesAndValues)
        {
            this.computerIdentificator = computerIdentificator;
            m_columnNamesAndValues = columnNamesAndValues;
            Initialize();
        }


        #endregion

        #region Properties

        /// <summary>
        /// The moment when the data was first fetched from the remote computer.
        /// </summary>
        public DateTime CollectMoment
        {
            get { return m_dtCollectMoment; }
            internal set { m_dtCollectMoment = value; }
        }

        /// <summary>
        /// Collection of properties with their respecting values.
        /// </summary>
        public PropertyValuePairCollection ColumnNamesAndValues
        {
            get { return m_columnNamesAndValues; }
        }

        /// <summary>
        /// False, signifies that no values have been supplied to overwrite the ones received at initialization.
        /// True, the values have been overwritten succesfully. If the supplied array of values is larger or smaller than the initial Collection of properties, only as many values as possible,
        /// assuming the worst case impossible-to-overwrite situation meaning no initial values!
        /// Apart from that, different indication are required to make evidence out of the collected data.
        /// </summary>
        public bool IsArchive
        {
            get { return m_boolArchive; }
        }

        #endregion

        #region Private functionality

        private void Initialize()
        {
            m_boolArchive = false;
        }

        #endregion

        #region Public functionality

        /// <summary>
        /// Updates in place the existing posible values with the supplied ones.
        /// </summary>
        /// <param name="newValues">
        /// An set of values to overwrite the ones supplied at creation.
        /// Validation is rather missing, therefore the developer should follow closely
        /// the MSDN documentation on a specific property class.
        /// Make Sure to supply the same indentification properties at initialization.
        /// </param>
        /// <returns>An positive integer corresponding to the number of items that were actually overwritten, untill the set exhagurated or the collection was scanned all over!</returns>
        public int UpdateValues(Object[] newValues)
        {
            m_boolArchive = true;

            int whereAreWeAt = 0;

            foreach (PropertyValuePair item in m_columnNamesAndValues)
            {
                if (whereAreWeAt >= newValues.Length) break;

                item.value = newValues[whereAreWeAt];
                whereAreWeAt++;
            }

            return whereAreWeAt;
        }

        /// <summary>
        /// Maintains the properties names but erases all the collected values.
        /// </summary>
        public void ClearValues()
        {
            foreach (PropertyValuePair item in m_columnNamesAndValues)
                item.value = null;
        }

        /// <summary>
        /// Clears the property names collection.
        /// </summary>
        public void ClearCollection()
        {
            m_columnNamesAndValues.Clear();
        }
        
        #endregion

    }
}
