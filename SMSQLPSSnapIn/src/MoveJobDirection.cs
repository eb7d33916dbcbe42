using System.Management.Automation;
using System.Security.Principal;
using System.Management;
using System.Security.AccessControl;
using System.ServiceModel;

namespace SMSQLPSSnapIn
{
    /// <summary>
    /// The direction in which a repository is moved in the preference order.
    /// </summary>
    internal enum MoveJobDirection
    {
        /// <summary>
        /// The direction which the repository is being moved is unknown.
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// Move the repository from a lower preference to a higher preference.
        /// </summary>
        Up = 1,
        /// <summary>
        /// Move the repository from a higher preference to a lower preference.
        /// </summary>
        Down = 2
    }
}
