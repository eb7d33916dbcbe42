/*
 * Turns an XML string into an object of the requested reference type with XmlSerializer. Null,
 * empty, or wrong-typed results come back as null. Parse errors propagate to the caller, and both
 * readers are closed whatever the outcome.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Xml;


namespace SMSQLPSSnapIn
{
    /// <summary>
    /// Serialization helper
    /// </summary>	
    public class SMSQLSerializationHelper
    {
        /// <summary>
        /// Deserialize an XML-formatted string to an Object.
        /// </summary>
        /// <param name="xml">XML string to deserialize.</param>
        /// <typeparam name="T">Object type to return.</typeparam>
        /// <returns>Object populated from the serialized XML.</returns>
        public static T Deserialize<T>(string xml) where T : class
        {
            XmlSerializer XmlDerializerObj = null;
            StringReader StringReaderObj = null;
            XmlTextReader XmlTextReaderObj = null;

            try
            {
                // Empty input yields null rather than a parse error.
                if (string.IsNullOrEmpty(xml))
                {
                    return null;
                }

                XmlDerializerObj = new XmlSerializer(typeof(T));
                StringReaderObj = new StringReader(xml);
                XmlTextReaderObj = new XmlTextReader(StringReaderObj);
                // A null resolver stops the reader from fetching external DTDs or entities
                // referenced by the XML.
                XmlTextReaderObj.XmlResolver = null;
                object obj = XmlDerializerObj.Deserialize(XmlTextReaderObj);
                // A root object that is not a T yields null instead of an invalid cast.
                if (obj is T)
                {                    
                    return (T)obj;
                }

                return null;
            }
            catch (Exception)
            {
                throw;
            }
            catch
            {
                throw new Exception("An Unknow Error occured while deserialization.");
            }
            finally
            {
                // Close failures are swallowed so they cannot replace the original exception or
                // the returned object.
                try
                {
                    // The XML reader is closed before the StringReader it wraps.
                    if (XmlTextReaderObj != null)
                    {
                        XmlTextReaderObj.Close();
                        XmlTextReaderObj = null;
                    }

                    if (StringReaderObj != null)
                    {
                        StringReaderObj.Close();
                        StringReaderObj = null;
                    }
                }
                catch (Exception)
                {                    
                }
                catch
                {
                }
            }
        }
    }
}
