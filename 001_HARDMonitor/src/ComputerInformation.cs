using System;

namespace HARDMonitor
{
    /// <summary>
    /// Encapsulation of the user considered values.
    /// These parameters are used as credentials to connect to a remote computer.
    /// </summary>
    /// <remarks>
    /// ConnectTimeout is the time (in seconds, written as a double value) after which
    /// a remote connection will be considered as invalid (timed out).
    /// </remarks>
    public sealed class ComputerInformation
    {
        #region Private instances

        private AuthenticationProtocol m_authenticationProtocol;
        private string m_strComputerIdentificator;
        private string m_strDomain;
        private string m_strUsername;
        private string m_strPassword;

        #endregion

        #region Constructors (including default)

        /// <summary>
        /// [Domain] or [Local] machine users providing at least administrative ("Power-users") rights.  
        /// </summary>
        /// <param name="authenticationProtocol">Window's handshake protocol to be used.</param>
        /// <param name="computerIdentificator">
        /// A computer, by its own IP Address, or its name;
        /// Given its IP Address, the computer name should be a fully qualified DNS name format for Kerberos.
        /// </param>
        /// <param name="Domain">Associated domain.</param>
        /// <param name="Username">User of the Domain.</param>
        /// <param name="Password">Password of the user.</param>
        public ComputerInformation(AuthenticationProtocol authenticationProtocol, string computerIdentificator, string Domain, string Username, string Password) :
            this(computerIdentificator, Domain, Username, Password)
        {
            m_authenticationProtocol = authenticationProtocol;
        }

        internal TimeSpan connectTimeout = TimeSpan.FromSeconds(20.0);

        /// <summary>
        /// [Domain] or [Local] machine users providing at least administrative ("Power-users") rights.  
        /// </summary>
        /// <param name="computerIdentificator">
        /// A computer, by its own IP Address, or its name;
        /// Given its IP Address, the computer name should be a fully qualified DNS name format for Kerberos.
        /// </param>
        /// <param name="Domain">Associated domain.</param>
        /// <param name="Username">User of the Domain.</param>
        /// <param name="Password">Password of the user.</param>
        public ComputerInformation(string computerIdentificator, string Domain, string Username, string Password)
        {
            m_strComputerIdentificator = computerIdentificator;
            m_strDomain = Domain;
            m_strUsername = Username;
            m_strPassword = Password;
        }

        /// <summary>
        /// Instance of a computer description found in a DataRow.
        /// </summary>
        /// <param name="infoTable">
        /// Only the first six fields (including the still unused security identifier) will be used (see below):
        ///     [0] Unused -
        ///     [1] Computer Identificator
        ///     [2] Domain
        ///     [3] Username
        ///     [4] Password
        ///     [5] Handshake Authentication Protocol (the BIT column: True for NTLM, False for Kerberos)
        ///     [6] Unused - 
        /// </param>
        public ComputerInformation(System.Data.DataRow infoTable)
        {
            //Inialize elements of info.
            try { m_strComputerIdentificator = infoTable[1].ToString(); }
            catch (Exception) { }
            try { m_strDomain = infoTable[2].ToString(); }
            catch (Exception) { }
            try { m_strUsername = infoTable[3].ToString(); }
            catch (Exception) { }
            try { m_strPassword = infoTable[4].ToString(); }
            catch (Exception) { }
            try { m_authenticationProtocol = Convert.ToBoolean(infoTable[5].ToString()) ? AuthenticationProtocol.NTLM : AuthenticationProtocol.Kerberos; }
            catch (Exception) { }

        }

        /// <summary>
        /// An empty instance of the securityDescription object.
        /// </summary>
        public ComputerInformation()
        {
            Initialize();
        }

        #endregion


        #region Properties

        /// <summary>
        /// The handshake authentication protocol to be used.
        /// </summary>
        public AuthenticationProtocol HandshakeAuthenticationProtocol
        {
            get { return m_authenticationProtocol; }
            internal set { m_authenticationProtocol = value; }
        }

        /// <summary>
        /// A computer, by its own IP Address, or its name;
        /// Given its IP Address, the computer name should be a fully qualified DNS name format for Kerberos.
        /// </summary>
        public string ComputerIdentificator
        {
            get { return m_strComputerIdentificator; }
        }
              
        /// <summary>
        /// Associated domain (in the case of NTLM non-Kerberos protocol, the default domain is localhost, given no users domain provided).
        /// </summary>
        public string Domain
        {
            get { return m_strDomain; }
        }
        
        /// <summary>
        /// User of the domain.
        /// </summary>
        public string Username
        {
            get { return m_strUsername; }
        }

        /// <summary>
        /// Password of the user.
        /// </summary>
        public string Password
        {
            get { return m_strPassword; }
        }

        /// <summary>
        /// Number of seconds the connector is waiting for, untill the computer login credentials supplied
        /// are either accepted or not. An authentication failure signifies time out error at this point.
        /// </summary>
        public double ConnectTimeout
        {
            get { return connectTimeout.TotalSeconds; }
            set { connectTimeout = TimeSpan.FromSeconds(value); }
        }

        #endregion

        #region Private functionality

        private void Initialize()
        {
            m_strComputerIdentificator = m_strDomain = m_strUsername = m_strPassword = string.Empty;
        }

        #endregion

        #region Public functionality

        /// <summary>
        /// Tests the equality between the current instance of ComputerInformation and another instance provided; no object copying involved.
        /// </summary>
        /// <param name="otherComputerInformationInstance">Other instance of ComputerInformation to be evaluated for equality.</param>
        /// <returns>Boolean value signifying equality (true) or inequality (false).</returns>
        public bool Equals(ComputerInformation otherComputerInformationInstance)
        {
            return m_strComputerIdentificator == otherComputerInformationInstance.ComputerIdentificator &&
                m_strDomain == otherComputerInformationInstance.Domain &&
                m_strUsername == otherComputerInformationInstance.Username &&
                m_strPassword == otherComputerInformationInstance.Password &&
                m_authenticationProtocol == otherComputerInformationInstance.HandshakeAuthenticationProtocol;
        }

        /// <summary>
        /// Tests the equality between two different instances of ComputerInformation; no objects copying involved.
        /// </summary>
        /// <param name="firstComputerInformationInstance">First instance of ComputerInformation to be evaluated.</param>
        /// <param name="secondComputerInformationInstance">Second instance of ComputerInformation to be evaluated.</param>
        /// <returns>Boolean value signifying equality (true) or inequality (false).</returns>
        public static bool AreEqual(ComputerInformation firstComputerInformationInstance, ComputerInformation secondComputerInformationInstance)
        {
            return firstComputerInformationInstance.ComputerIdentificator == secondComputerInformationInstance.ComputerIdentificator &&
                firstComputerInformationInstance.Domain == secondComputerInformationInstance.Domain &&
                firstComputerInformationInstance.Username == secondComputerInformationInstance.Username &&
                firstComputerInformationInstance.Password == secondComputerInformationInstance.Password &&
                firstComputerInformationInstance.HandshakeAuthenticationProtocol == secondComputerInformationInstance.HandshakeAuthenticationProtocol;
        }


        #endregion
    }
}
