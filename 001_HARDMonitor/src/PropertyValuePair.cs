namespace HARDMonitor
{
    /// <summary>
    /// Represents a property and its correspondent value that belongs to a class from WMI.
    /// </summary>
    public class PropertyValuePair
    {
         #region Constructors
        /// <summary>
        /// Create an instance of the PropertyValuePair class.
        /// </summary>
        /// <param name="propertyName">The name of a WMI class property.</param>
        /// <param name="value">The value of the provided property.</param>
        public PropertyValuePair(string propertyName, object value)
        {
            // A null or empty name throws ArgumentException. The value may be null.
            if (string.IsNullOrEmpty(propertyName))
            {
				throw new System.ArgumentException("The propertyName parameter cannot be a null or an empty string.");
            }

            this.propertyName = propertyName;
            this.value = value;
        }
        #endregion

        /// <summary>
        /// Determines whether the specified PropertyValuePair instance is equal to the current one.
        /// </summary>
        /// <param name="propertyValuePairInstance">A PropertyValuePair instance to compare with the current one.</param>
        /// <returns>True if the specified PropertyValuePair instance is equal to the current one, false otherwise.</returns>
        public bool Equals(PropertyValuePair propertyValuePairInstance)
        {
            // A null argument throws rather than returning false.
            if (propertyValuePairInstance == null)
            {
                throw new System.ArgumentException("the passed parameter cannot be a null object.");
            }

            if (string.IsNullOrEmpty(propertyValuePairInstance.propertyName))
            {
                throw new System.ArgumentException("the propertyName member of the PropertyValuePair parameter cannot be a null or an empty string.");
            }

            // value is compared by value, so two separately boxed values of 5 are equal.
            return (this.propertyName == propertyValuePairInstance.propertyName && object.Equals(this.value, propertyValuePairInstance.value));
        }

        /// <summary>
        /// Determines whether the provided PropertyValuePair instances are equal.
        /// </summary>
        /// <param name="propertyValuePairInstanceOne">The fisrt PropertyValuePair object to compare.</param>
        /// <param name="propertyValuePairInstanceTwo">The second PropertyValuePair object to compare.</param>
        /// <returns>True if the specified PropertyValuePair instances are equal, false otherwise.</returns>
        public static bool AreEqual(PropertyValuePair propertyValuePairInstanceOne, PropertyValuePair propertyValuePairInstanceTwo)
        {
            // Both arguments are required. A null argument throws instead of returning false.
            if (propertyValuePairInstanceOne == null || propertyValuePairInstanceTwo == null)
            {
                throw new System.ArgumentException("No passed parameter can be a null object.");
            }

            if (string.IsNullOrEmpty(propertyValuePairInstanceOne.propertyName) || string.IsNullOrEmpty(propertyValuePairInstanceTwo.propertyName))
            {
                throw new System.ArgumentException("the propertyName member of a PropertyValuePair parameter cannot be a null or an empty string.");
            }

            return (propertyValuePairInstanceOne.propertyName == propertyValuePairInstanceTwo.propertyName && object.Equals(propertyValuePairInstanceOne.value, propertyValuePairInstanceTwo.value));
        }

        #region Public Members
        /// The name of a WMI class property.
        public readonly string propertyName;
        /// The value of the requested WMI class property.
        public object value;
        #endregion
    }
}
