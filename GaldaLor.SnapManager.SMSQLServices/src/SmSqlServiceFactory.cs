/*
 * Keeps one SmSqlServiceProvider per machine name in a static dictionary, guarded by locking a
 * static Mutex object. GetServiceProvider either returns the cached provider, or checks that the
 * remote service is running, creates a provider and hooks its channel's Faulted event; a cached
 * provider found faulted is replaced. The Faulted handler removes the matching entry.
 * FlushProviderCache and Dispose dispose the cached providers, drop the dictionary and set
 * bDisposed.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace GaldaLor.SnapManager.SMSQLServices
{
    /// <summary>
    /// The factory provides a cache of proxies 
    /// Thereby ensuring that only one proxy is available at any given time
    /// </summary>
   public class SmSqlServiceFactory :IDisposable
    {
        private static Dictionary<string, SmSqlServiceProvider> _proxyCache = null;
        /// <summary>
        /// The Mutex only serves as a lock target and is never waited on. Being static, it
        /// serialises every caller in the process.
        /// </summary>
        public static Mutex mutex = new Mutex(false);
        public static bool bDisposed = false;



        public static SmSqlServiceProvider GetServiceProvider(string machinename)
        {
            SmSqlServiceProvider proxy = null;
            try
            {

                if (SmSqlServiceFactory.mutex == null)
                {
                    SmSqlServiceFactory.mutex = new Mutex(false);
                }

                lock (SmSqlServiceFactory.mutex)
                {

                    if (_proxyCache == null)
                    {
                        _proxyCache = new Dictionary<string, SmSqlServiceProvider>();
                    }

                    // Keys use the default case-sensitive comparer, so "HOST" and "host" get
                    // separate providers.
                    if (_proxyCache.ContainsKey(machinename))
                    {
                         proxy = _proxyCache[machinename];
                    }
                    else
                    {
                        // Only a cache miss runs the service check, which also throws in safe
                        // mode, before building a provider.
                        SmSqlServiceHelper.CheckSvcStatusAndStartIfRequired(machinename);

                        proxy = new SmSqlServiceProvider(machinename);

                        proxy.smSqlServiceChannel.Faulted += new EventHandler(SmSqlServiceChannelFaulted);

                        _proxyCache.Add(machinename, proxy);
                    }


                    // Even a cached provider is checked. If its service channel is Faulted, it is
                    // rebuilt without repeating the service check.
                    IChannel channel = proxy.service as IChannel;

                    if (proxy != null && channel != null && channel.State == CommunicationState.Faulted)
                    {
                        _proxyCache.Remove(machinename);
                        proxy = new SmSqlServiceProvider(machinename);

                        proxy.smSqlServiceChannel.Faulted += new EventHandler(SmSqlServiceChannelFaulted);

                        _proxyCache.Add(machinename, proxy);
                    }
                }
            }
            catch(Exception ex)
            {
                // In safe mode this call throws SafeModeException. Otherwise it returns and the
                // original exception is rethrown.
                SmSqlServiceHelper.CheckIsSafeModeConnectException(ex);

                throw ex;
            }

            return proxy;
        }

        /// <summary>
        /// This bypasses the cache. Each call checks the service and returns a new provider with no
        /// Faulted handler, which the caller owns.
        /// </summary>
        public static SmSqlServiceProvider GetServiceProviderEx(string machinename)
        {
            try
            {
                SmSqlServiceHelper.CheckSvcStatusAndStartIfRequired(machinename);

                SmSqlServiceProvider proxy = new SmSqlServiceProvider(machinename);

                return proxy;
            }
            catch(Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Removes the first cache entry whose channel is the sender. Returning right after Remove
        /// matters, because continuing to enumerate a Dictionary after changing it throws
        /// InvalidOperationException.
        /// </summary>
        static void SmSqlServiceChannelFaulted(object sender, EventArgs e)
        {
            Console.WriteLine("SMSQL Service Channel Faulted.");
            try
            {
                IChannel channel = (IChannel)sender;

                lock (SmSqlServiceFactory.mutex)
                {
                    foreach (KeyValuePair<string, SmSqlServiceProvider> kvp in _proxyCache)
                    {
                        SmSqlServiceProvider proxy = kvp.Value;
                        if (proxy != null && proxy.smSqlServiceChannel == channel)
                        {
                            Console.WriteLine("Flushing Proxy for {0}.", proxy.serverName);
                            _proxyCache.Remove(kvp.Key);
                            return;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("SmSqlServiceChannelFaulted:  Exception: {0}", ex.Message);
            }
        }

        /// <summary>
        /// A failure in one provider's Dispose is ignored and the loop continues. bDisposed is set
        /// in finally even when the cache was null, so later calls to this method or Dispose do
        /// nothing. GetServiceProvider, however, still builds a fresh cache.
        /// </summary>
        public static void FlushProviderCache()
        {
            try
            {
                if (SmSqlServiceFactory.bDisposed == false)
                {
                    if (_proxyCache == null)
                    {
                        return;
                    }
                    foreach (KeyValuePair<string, SmSqlServiceProvider> obj in _proxyCache)
                    {
                        try
                        {
                            SmSqlServiceProvider proxy = obj.Value;

                            if (proxy == null)
                            {
                                continue;
                            }

                            proxy.Dispose();

                        }
                        catch (Exception ex)
                        {

                        }
                    }
                    _proxyCache.Clear();
                    _proxyCache = null;
                }
            }
            catch (Exception ex)
            {
            }
            finally
            {
                SmSqlServiceFactory.bDisposed = true;
            }
        }

        /// <summary>
        /// This works like FlushProviderCache on the same static cache, except that an exception
        /// from one provider's Dispose ends the loop before the cache is cleared. bDisposed is set
        /// regardless.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (SmSqlServiceFactory.bDisposed == false)
                {
                    if (_proxyCache == null)
                    {
                        return;
                    }

                    foreach (KeyValuePair<string, SmSqlServiceProvider> obj in _proxyCache)
                    {

                        SmSqlServiceProvider proxy = obj.Value;

                        if (proxy != null)
                        {
                            proxy.Dispose();
                        }

                    }
                    _proxyCache.Clear();
                    _proxyCache = null;
                }
            }
            catch (Exception ex)
            {
            }
            finally
            {
                SmSqlServiceFactory.bDisposed = true;
            }
        }
    }
}
