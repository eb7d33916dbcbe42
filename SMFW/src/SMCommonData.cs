/*
 * Defines serializable holders for filer and volume pairs with their mirror and clone states,
 * helpers that turn those enum states into display text, and a reader for a mapped application
 * configuration file. SMConfiguration needs Init to be called with a file path first. Init opens
 * the file, picks the service model, activation, net and both serialization section groups out by
 * runtime type, and then stores the Configuration. IsInit and every lookup method check that
 * stored Configuration. Each lookup searches the cached service model group's client endpoints or
 * one binding collection by name, ignoring case, and returns the first match or null. Any failure
 * inside a lookup is rethrown as an Exception that names the method.
 */
using System;
using System.Configuration;
using System.ServiceModel.Configuration;
using System.Xml;
using System.ServiceModel.Dispatcher;
using System.ServiceModel;
using System.Net.Configuration;
using System.ServiceModel.Channels;
using System.Runtime.Serialization.Configuration;
using System.Runtime.InteropServices;

namespace SMFW
{
    #region : SmwFilerVolumeName
    /// <summary>
    /// Public fields with no validation, describing one volume on one filer together with its
    /// mirror and clone states.
    /// </summary>
    [Serializable()]
    public class SmwFilerVolumeName
    {
        public string strFilerName;
        public string strVolName;
        public EnumSnapMirrorState eSnapMirrorState;
        public EnumFlexCloneState eFlexCloneState;
    }
    #endregion
    #region : SmwSrcDestVolume
    /// <summary>
    /// Pairs a source filer and volume with a destination filer and volume under one mount point.
    /// It carries the same two state enums as SmwFilerVolumeName, plus a count field.
    /// </summary>
    [Serializable()]
    public class SmwSrcDestVolume
    {
        public string strMountPoint;
        public string strSrcFiler;
        public string strSrcVolume;
        public string strDestFiler;
        public string strDestVolume;
        public EnumSnapMirrorState eSnapMirrorState;
        public EnumFlexCloneState eFlexCloneState;
        public int cFlexCloneDestVolumeCount;
    }
    #endregion
    #region : SmwSrcDestVolumeList
    /// <summary>
    /// cCount is stored apart from pListSrcDestVolumes and is not derived from the array's length
    /// anywhere in this class.
    /// </summary>
    [Serializable()]
    public class SmwSrcDestVolumeList
    {
        public int cCount;
        public SmwSrcDestVolume[] pListSrcDestVolumes;
    }
    #endregion
    #region : SmwVerifyOnDestVolumeSettings
    /// <summary>
    /// Unsigned interval and timeout values that go with a server name; nothing here sets their
    /// defaults or checks their ranges.
    /// </summary>
    [Serializable()]
    public class SmwVerifyOnDestVolumeSettings
    {
        public string wszServerName;
        public uint dwSnapDriveCallbackInterval;
        public uint dwSnapMirrorProgressTimeout;
        public uint dwSnapMirrorProgressEventLogInterval;
        public uint dwSnapMirrorProgressReportLogInterval;
    }
    #endregion
    #region : EnumSnapMirrorStateHelper
    public class EnumSnapMirrorStateHelper
    {
        /// <summary>
        /// Returns each named state's suffix as text. The default branch also returns "Unknown", so
        /// an undefined value, such as an integer cast to the enum, prints the same as
        /// SnapMirrorState_Unknown.
        /// </summary>
        public static string GetDescription(EnumSnapMirrorState snapMirrorState)
        {
            switch (snapMirrorState)
            {
                case EnumSnapMirrorState.SnapMirrorState_Unknown:
                    return "Unknown";
                case EnumSnapMirrorState.SnapMirrorState_Uninitialized:
                    return "Uninitialized";
                case EnumSnapMirrorState.SnapMirrorState_SnapMirrored:
                    return "SnapMirrored";
                case EnumSnapMirrorState.SnapMirrorState_BrokenOff:
                    return "BrokenOff";
                case EnumSnapMirrorState.SnapMirrorState_Quiesced:
                    return "Quiesced";
                case EnumSnapMirrorState.SnapMirrorState_Source:
                    return "Source";
                default:
                    return "Unknown";
            }
        }
    }
    #endregion
    #region : EnumFlexCloneStateHelper
    public class EnumFlexCloneStateHelper
    {
        /// <summary>
        /// Prefixes each flex clone state with "FlexClone". FlexCloneState_FilerVersion reads
        /// "FlexClone Invalid Filer Version" rather than its bare suffix, and any value not listed
        /// reads "FlexClone Unknown".
        /// </summary>
        public static string GetDescription(EnumFlexCloneState flexCloneState)
        {
            switch (flexCloneState)
            {
                case EnumFlexCloneState.FlexCloneState_Success:
                    return "FlexClone Success";
                case EnumFlexCloneState.FlexCloneState_NoLicense:
                    return "FlexClone NoLicense";
                case EnumFlexCloneState.FlexCloneState_InvalidVolume:
                    return "FlexClone InvalidVolume";
                case EnumFlexCloneState.FlexCloneState_FilerVersion:
                    return "FlexClone Invalid Filer Version";
                case EnumFlexCloneState.FlexCloneState_AggrNoSpace:
                    return "FlexClone AggrNoSpace";
                case EnumFlexCloneState.FlexCloneState_HostDisabled:
                    return "FlexClone HostDisabled";
                case EnumFlexCloneState.FlexCloneState_HostVssDisabled:
                    return "FlexClone HostVssDisabled";
                default:
                    return "FlexClone Unknown";
            }
        }        
    }
    #endregion
    #region : SMConfiguration
    /// <summary>
    /// Wraps one mapped configuration file. It caches selected section groups and looks up client
    /// endpoints and bindings by name from the cached service model group.
    /// </summary>
    public class SMConfiguration
    {
        private string m_applicationConfigurationFile;
        /// <summary>
        /// Stays null until Init finishes its scan without throwing, and IsInit and every lookup
        /// method test this field.
        /// </summary>
        private Configuration m_configuration;
        private ServiceModelSectionGroup m_serviceModelSectionGroup;
        private ConfigurationSectionGroup m_serviceModelActivationSectionGroup;
        private NetSectionGroup m_netSectionGroup;
        private SerializationSectionGroup m_runtimeSerializationSectionGroup;
        private System.Xml.Serialization.Configuration.SerializationSectionGroup m_xmlSerializationSectionGroup;
        public SMConfiguration()
        {}
        /// <summary>
        /// Fields are only assigned when a matching group is found and are never cleared. If Init
        /// is called a second time on a file that lacks a group, the group cached by the earlier
        /// call is kept.
        /// </summary>
        public void Init(string applicationConfigurationFile)
        {
            // This check sits outside the try, so a null or empty path throws this
            // ArgumentException unwrapped.
            if ((applicationConfigurationFile == null) || (applicationConfigurationFile.Length == 0))
            {
                throw new ArgumentException("Missing argument value", "applicationConfigurationFile");
            }
            try
            {
                ExeConfigurationFileMap fileMap = new ExeConfigurationFileMap();
                fileMap.ExeConfigFilename = applicationConfigurationFile;
                Configuration config = ConfigurationManager.OpenMappedExeConfiguration(fileMap, ConfigurationUserLevel.None);
                // Unlike the argument check above, this exception is inside the try and reaches
                // the caller wrapped in the generic Exception.
                if (config == null)
                {
                    throw new ArgumentException("configuration file not found", "applicationConfigurationFile");
                }
                // Types are compared with == rather than is. A subclass of one of these group
                // types therefore matches none of the branches and is skipped.
                foreach (string s in config.SectionGroups.Keys)
                {
                    ConfigurationSectionGroup csg = config.SectionGroups[s];
                    Type csgType = csg.GetType();
                    if (csgType == typeof(ServiceModelSectionGroup))
                    {
                        this.m_serviceModelSectionGroup = (ServiceModelSectionGroup)csg;
                        continue;
                    }
                    // Matched by name: Mono has no ServiceModelActivationSectionGroup type.
                    if (csgType.FullName == "System.ServiceModel.Activation.Configuration.ServiceModelActivationSectionGroup")
                    {
                        // Stored as the base ConfigurationSectionGroup because the match was made
                        // by type name and no typed cast is available.
                        this.m_serviceModelActivationSectionGroup = csg;
                        continue;
                    }
                    if (csgType == typeof(NetSectionGroup))
                    {
                        this.m_netSectionGroup = (NetSectionGroup)csg;
                        continue;
                    }
                    if (csgType == typeof(SerializationSectionGroup))
                    {
                        this.m_runtimeSerializationSectionGroup = (SerializationSectionGroup)csg;
                        continue;
                    }
                    if (csgType == typeof(System.Xml.Serialization.Configuration.SerializationSectionGroup))
                    {
                        this.m_xmlSerializationSectionGroup = (System.Xml.Serialization.Configuration.SerializationSectionGroup)csg;
                        continue;
                    }
                }
                // Assigned only after the loop completes. An exception mid-scan leaves IsInit
                // false, though groups found before the failure stay cached.
                this.m_configuration = config;
            }
            catch (Exception ex)
            {
                // Produces messages such as "Component SMFW::SMConfiguration::Init received
                // exception error : <inner message>." and keeps the original exception as
                // InnerException.
                const string funcName = "SMFW::SMConfiguration::Init";
                throw new Exception(string.Format("Component {0} received exception error : {1}.", funcName, ex.Message), ex);
            }
        }
        public bool IsInit
        {
            // Marshals the bool return as a single byte for interop callers.
            [return: MarshalAs(UnmanagedType.U1)]
            get { return (this.m_configuration != null); }
        }
        public ServiceModelSectionGroup ServiceModelSectionGroup
        {
            get { return this.m_serviceModelSectionGroup; }
        }
        public ConfigurationSectionGroup ServiceModelActivationSectionGroup
        {
            get { return this.m_serviceModelActivationSectionGroup; }
        }
        public NetSectionGroup NetSectionGroup
        {
            get { return this.m_netSectionGroup; }
        }
        public SerializationSectionGroup RuntimeSerializationSectionGroup
        {
            get { return this.m_runtimeSerializationSectionGroup; }
        }
        public System.Xml.Serialization.Configuration.SerializationSectionGroup XmlSerializationSectionGroup
        {
            get { return this.m_xmlSerializationSectionGroup; }
        }
        /// <summary>
        /// A null endpointName is compared as the empty string. If the file had no service model
        /// group, the Sections access throws NullReferenceException, which is wrapped below.
        /// </summary>
        public ChannelEndpointElement GetServiceModelClientChannelEndpoint(string endpointName)
        {
            if (this.m_configuration == null)
            {
                throw new InvalidOperationException("SMConfiguration object is not initialized.");
            }
            try
            {
                ClientSection clientSection = (ClientSection)(this.m_serviceModelSectionGroup.Sections["client"]);
                int i = 0;
                while (i < clientSection.Endpoints.Count)
                {
                    ChannelEndpointElement channelEndpointElement = clientSection.Endpoints[i];
                    // ToUpper on both sides makes the match ignore case: "MyEndpoint" and
                    // "myendpoint" both become "MYENDPOINT" and match. The first endpoint in
                    // collection order wins.
                    if (channelEndpointElement.Name.ToUpper() == (endpointName ?? string.Empty).ToUpper())
                    {
                        return channelEndpointElement;
                    }
                    ++i;
                }
            }
            catch (Exception ex)
            {
                const string funcName = "SMFW::SMConfiguration::GetServiceModelClientChannelEndpoint";
                throw new Exception(string.Format("Component {0} received exception error : {1}.", funcName, ex.Message), ex);
            }
            // Reached when no endpoint name matches, including when the client section has no
            // endpoints.
            return null;
        }
        /// <summary>
        /// Searches the basicHttpBinding collection for a named binding configuration. Unlike the
        /// endpoint lookup, a null bindingConfigName is not replaced. It throws, wrapped, only once
        /// there is at least one binding to compare, and with an empty collection it returns null.
        /// </summary>
        public BasicHttpBindingElement GetServiceModelBasicHttpBinding(string bindingConfigName)
        {
            if (this.m_configuration == null)
            {
                throw new InvalidOperationException("SMConfiguration object is not initialized.");
            }
            try
            {
                BindingsSection bindingsSection = (BindingsSection)(this.m_serviceModelSectionGroup.Sections["bindings"]);
                // The first binding whose upper-cased name equals the upper-cased argument is
                // returned, so duplicate names differing only in case resolve to the earliest one.
                foreach (BasicHttpBindingElement bindingElement in bindingsSection.BasicHttpBinding.Bindings)
                {
                    if (bindingElement.Name.ToUpper() == bindingConfigName.ToUpper())
                    {
                        return bindingElement;
                    }
                }
            }
            catch (Exception ex)
            {
                const string funcName = "SMFW::SMConfiguration::GetServiceModelBasicHttpBinding";
                throw new Exception(string.Format("Component {0} received exception error : {1}.", funcName, ex.Message), ex);
            }
            // Null means no binding with that name exists in this collection, not that the section
            // is missing; a missing section throws instead.
            return null;
        }
        /// <summary>
        /// Same search and null handling as GetServiceModelBasicHttpBinding, over the wsHttpBinding
        /// collection.
        /// </summary>
        public WSHttpBindingElement GetServiceModelWSHttpBinding(string bindingConfigName)
        {
            if (this.m_configuration == null)
            {
                throw new InvalidOperationException("SMConfiguration object is not initialized.");
            }
            try
            {
                BindingsSection bindingsSection = (BindingsSection)(this.m_serviceModelSectionGroup.Sections["bindings"]);
                foreach (WSHttpBindingElement bindingElement in bindingsSection.WSHttpBinding.Bindings)
                {
                    if (bindingElement.Name.ToUpper() == bindingConfigName.ToUpper())
                    {
                        return bindingElement;
                    }
                }
            }
            catch (Exception ex)
            {
                const string funcName = "SMFW::SMConfiguration::GetServiceModelWSHttpBinding";
                throw new Exception(string.Format("Component {0} received exception error : {1}.", funcName, ex.Message), ex);
            }
            return null;
        }
        /// <summary>
        /// Same search and null handling as GetServiceModelBasicHttpBinding, over the
        /// wsDualHttpBinding collection.
        /// </summary>
        public WSDualHttpBindingElement GetServiceModelWSDualHttpBinding(string bindingConfigName)
        {
            if (this.m_configuration == null)
            {
                throw new InvalidOperationException("SMConfiguration object is not initialized.");
            }
            try
            {
                BindingsSection bindingsSection = (BindingsSection)(this.m_serviceModelSectionGroup.Sections["bindings"]);
                foreach (WSDualHttpBindingElement bindingElement in bindingsSection.WSDualHttpBinding.Bindings)
                {
                    if (bindingElement.Name.ToUpper() == bindingConfigName.ToUpper())
                    {
                        return bindingElement;
                    }
                }
            }
            catch (Exception ex)
            {
                const string funcName = "SMFW::SMConfiguration::GetServiceModelWSDualHttpBinding";
                throw new Exception(string.Format("Component {0} received exception error : {1}.", funcName, ex.Message), ex);
            }
            return null;
        }
        /// <summary>
        /// Same search and null handling as GetServiceModelBasicHttpBinding, over the
        /// wsFederationHttpBinding collection.
        /// </summary>
        public WSFederationHttpBindingElement GetServiceModelWSFederationHttpBinding(string bindingConfigName)
        {
            if (this.m_configuration == null)
            {
                throw new InvalidOperationException("SMConfiguration object is not initialized.");
            }
            try
            {
                BindingsSection bindingsSection = (BindingsSection)(this.m_serviceModelSectionGroup.Sections["bindings"]);
                foreach (WSFederationHttpBindingElement bindingElement in bindingsSection.WSFederationHttpBinding.Bindings)
                {
                    if (bindingElement.Name.ToUpper() == bindingConfigName.ToUpper())
                    {
                        return bindingElement;
                    }
                }
            }
            catch (Exception ex)
            {
                const string funcName = "SMFW::SMConfiguration::GetServiceModelWSFederationHttpBinding";
                throw new Exception(string.Format("Component {0} received exception error : {1}.", funcName, ex.Message), ex);
            }
            return null;
        }
        /// <summary>
        /// Same search and null handling as GetServiceModelBasicHttpBinding, over the netTcpBinding
        /// collection.
        /// </summary>
        public NetTcpBindingElement GetServiceModelNetTcpBinding(string bindingConfigName)
        {
            if (this.m_configuration == null)
            {
                throw new InvalidOperationException("SMConfiguration object is not initialized.");
            }
            try
            {
                BindingsSection bindingsSection = (BindingsSection)(this.m_serviceModelSectionGroup.Sections["bindings"]);
                foreach (NetTcpBindingElement bindingElement in bindingsSection.NetTcpBinding.Bindings)
                {
                    if (bindingElement.Name.ToUpper() == bindingConfigName.ToUpper())
                    {
                        return bindingElement;
                    }
                }
            }
            catch (Exception ex)
            {
                const string funcName = "SMFW::SMConfiguration::GetServiceModelNetTcpBinding";
                throw new Exception(string.Format("Component {0} received exception error : {1}.", funcName, ex.Message), ex);
            }
            return null;
        }        
    }
    #endregion
}
