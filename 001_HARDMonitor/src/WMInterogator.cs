using System;
using System.Management;
using HARDMonitor.IO.Logger;

namespace HARDMonitor
{
    /// <summary>
    /// Represents a way of extracting data from a particular computer.
    /// </summary>
    public class WMInterogator
    {
        /// <summary>
        /// Retrieves the system time from the remote computer by accesing the Win32_OperatingSystem WMI class.
        /// </summary>
        /// <param name="scope">The connected management scope to the remote compuer.</param>
        /// <returns>Returns the system time.</returns>
        public static DateTime GetSystemTime(ManagementScope scope)
        {
            string exactTime = string.Empty;

            // The class fetch gives up after 15 seconds.
            ManagementClass logicalDeviceClass = new ManagementClass(scope, new ManagementPath("Win32_OperatingSystem"), new ObjectGetOptions(null, new TimeSpan(0, 0, 15), false));

            ManagementObjectCollection operatingSystemCollection = logicalDeviceClass.GetInstances();

            string tempExactTime;

            foreach (ManagementObject operatingSystemInstance in operatingSystemCollection)
            {
                // LocalDateTime is a CIM datetime. Only the part before '.' is parsed, so the UTC
                // offset is dropped and the result is the remote computer's local time. If no
                // instance is returned, exactTime stays empty and ParseExact throws
                // FormatException.
                tempExactTime = operatingSystemInstance["LocalDateTime"].ToString();
                exactTime = tempExactTime.Substring(0, tempExactTime.IndexOf('.'));
                operatingSystemInstance.Dispose();
                break;
            }

            operatingSystemCollection.Dispose();
            logicalDeviceClass.Dispose();

            return DateTime.ParseExact(exactTime, "yyyyMMddHHmmss", null);
        }

        /// <summary>
        /// Create an instance of an WMInterogator class.
        /// </summary>
        /// <param name="managementScope">The management scope representing a connection to a WMI namespace on the remote computer.</param>
        /// <param name="logSettings">An array of LogSettings containing informations regarding the environment to be logged.</param>
        public WMInterogator(ManagementScope managementScope, LogSettings[] logSettings)
        {
            this.m_managementScope = managementScope;
            this.m_logSettings = logSettings;
            this.Initialize();
        }

        /// <summary>
        /// Performs the initialization taks.
        /// </summary>
        protected virtual void Initialize()
        {
        }

        /// <summary>
        /// Extracts informations from a remote computer based on the supplied settings.
        /// </summary>
        /// <param name="connectedScope">The management scope representing a connection to a WMI namespace on the remote computer.</param>
        /// <param name="logSettingsArray">An array of LogSettings containing informations regarding the environment to be logged.</param>
        /// <param name="collectedDataBuffer">A SafeBuffer instance where the extracted data gets stored.</param>
        public static void CollectData(ManagementScope connectedScope, LogSettings[] logSettingsArray, SafeBuffer<CollectedData> collectedDataBuffer)
        {
            // Requires an already connected scope. This method does not connect.
            if (!connectedScope.IsConnected)
            {
                throw new ArgumentException("The ManagementScope argument must be connected.");
            }

            PropertyValuePairCollection propertyValuePairCollection = new PropertyValuePairCollection();
            ManagementObject tempObject;
            // Becomes false if any component of an averaging formula lacks a previous sample. That
            // pass is then not queued, but the baselines it stored are kept for the next pass.
            bool isAverage = true;

            foreach (LogSettings logSettings in logSettingsArray)
            {
                tempObject = null;

                foreach(LogSettings.ComponentManager componentManager in logSettings.ComponentManagerList)
                {
                    if (logSettings.FormulaManagerObject.IsAverage)
                    {
                        if (!componentManager.OldValuesPresent)
                        {
                            isAverage = false;
                        }
                    }

                    try
                    {
                        // The previous component's object is released before the next is read.
                        if (tempObject != null)
                        {
                            tempObject.Dispose();
                        }

                        // Each instance read gives up after 20 seconds.
                        tempObject = new ManagementObject(connectedScope, new ManagementPath(componentManager.ComponentInstancePath), new ObjectGetOptions(null, new TimeSpan(0, 0, 20), false));

                        object[] values = new object[logSettings.FormulaManagerObject.RequiredProperties.Length];
                        for (int requiredPropertiesCount = 0; requiredPropertiesCount < logSettings.FormulaManagerObject.RequiredProperties.Length; requiredPropertiesCount++)
                        {
                            values[requiredPropertiesCount] = tempObject[logSettings.FormulaManagerObject.RequiredProperties[requiredPropertiesCount]];
                        }

                        propertyValuePairCollection.Add(new PropertyValuePair(componentManager.StorageColumnName, Cooker.Cook(componentManager.GetCompleteFormula(values, logSettings.FormulaManagerObject))));
                    }
                    catch (Exception ex)
                    {
                        // Any failure for a component stores 0 in its column and logs the message
                        // at Information level.
                        propertyValuePairCollection.Add(new PropertyValuePair(componentManager.StorageColumnName, 0));
                        SingleLogger.singleLogger.Log("HARDMonitor Service Interogator", ex.Message, Logger.Name(Logger.Severity.Information));                 
                    }
                }

                if (tempObject != null)
                {
                    tempObject.Dispose();
                }
            }

            // Nothing is queued when no pairs were collected. The remote system time is read with
            // an extra WMI call only when queuing.
            if (propertyValuePairCollection.Count != 0)
            {
                if (isAverage)
                {
                    collectedDataBuffer.Add(new CollectedData(connectedScope.Path.Server, GetSystemTime(connectedScope), propertyValuePairCollection));
                }
            }
        }

        public void CollectData(SafeBuffer<CollectedData> collectedDataBuffer)
        {
            CollectData(m_managementScope, m_logSettings, collectedDataBuffer);
        }

        #region Private Members

        private readonly LogSettings[] m_logSettings;
        private ManagementScope m_managementScope;

        #endregion

    }
}
