/*
 * Declares a two-value enum, with missing-XML-comment warning 1591 suppressed; NTLM is zero.
 */
#pragma warning disable 1591

namespace HARDMonitor
{
    public enum AuthenticationProtocol
    {
        NTLM,
        Kerberos
    }
}
