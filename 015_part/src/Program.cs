/*
 * Completes and checks email address lists whose entries are separated by ';' or ',', and answers
 * simple questions about the local host's network names. SplitEmailAddress is the base:
 * IsValidEmailAddr and AddEmailAddrSuffix both start by splitting, and AddEmailAddrSuffix writes
 * the list back joined with ','. NormalizeEmailAddress calls the qualifying helpers in a fixed
 * order. Each helper adds a domain from a different source: the SMTP server's DNS name, the local
 * FQDN's last two labels, or the other address list. A helper acts only on a list that is not yet
 * valid. No state is shared between methods, and most catch every exception and fall back to
 * false, an empty string or no further change.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.NetworkInformation;

internal partial class Module1
{
    /// <summary>
    /// States of the SplitEmailAddress loop, which passes through Start, SkipQuotedName,
    /// FindDelimiter and ExtractAddress once per entry until Done.
    /// </summary>
    private enum SplitEmailAddrStates
    {
        Start,
        SkipQuotedName,
        FindDelimiter,
        ExtractAddress,
        Done
    }

    internal static unsafe int CopyFileWithDefaults(CSnapMgrMountPoint* pMountPoint, ushort* wszFileSrc, ushort* wszFileDst,
                                                    int bFailIfExistsIn, SmSqlCopyProgress* pCopyContext)
    {
        // Passes every argument through and fixes the fifth argument of CopyFileWithProgress to
        // true, returning that call's result.
        return CopyFileWithProgress(pMountPoint, wszFileSrc, wszFileDst, bFailIfExistsIn, true, pCopyContext);
    }

    internal static bool IsIpAddress(string strAddr)
    {
        if (string.IsNullOrEmpty(strAddr))
        {
            return false;
        }

        bool isIpAddress = false;
        // TryParse reports failure through its return value; any exception is swallowed as well,
        // so the result stays false.
        try
        {
            IPAddress address;
            isIpAddress = IPAddress.TryParse(strAddr, out address);
        }
        catch (Exception)
        {
        }
        return isIpAddress;
    }

    // Returns the last two labels of a fully qualified name, or an empty string.
    internal static string GetDnsDomainName(string strFqdn)
    {
        string strDomain = string.Empty;
        try
        {
            int dotCount = 0;
            int searchIdx = strFqdn.Length - 1;
            int dotIdx = 0;
            // Walks leftwards one dot per pass, restarting LastIndexOf just left of the previous
            // dot, and stops at the second dot or when none remains. For "srv.corp.example.com" it
            // finds the dot before "com", then the one before "example", where dotIdx stays.
            while (searchIdx > -1 && dotIdx > -1)
            {
                dotIdx = strFqdn.LastIndexOf(".", searchIdx);
                if (dotIdx > -1)
                {
                    dotCount++;
                    if (dotCount >= 2)
                    {
                        break;
                    }
                    searchIdx = dotIdx - 1;
                }
            }

            // Fewer than two dots, as in "host.com", gives an empty string; null input throws
            // inside the try and also yields empty.
            if (dotCount >= 2)
            {
                strDomain = strFqdn.Substring(dotIdx + 1);
            }
        }
        catch (Exception)
        {
        }
        return strDomain;
    }

    internal static string GetFullyQualifiedDomainName()
    {
        string strFqdn = string.Empty;
        try
        {
            string strDomain = IPGlobalProperties.GetIPGlobalProperties().DomainName;
            string strHost = Dns.GetHostName();
            // An empty DomainName is contained in every string, so a machine without a DNS domain
            // gets its bare host name back.
            if (!strHost.Contains(strDomain))
            {
                strFqdn = strHost + "." + strDomain;
            }
            else
            {
                strFqdn = strHost;
            }
        }
        catch (Exception)
        {
        }
        return strFqdn;
    }

    // Finds a quoted name that holds a delimiter, e.g. "Doe; Jane" <jane@host.example>
    internal static bool GetQuoteDelimQuote(string strEmailAddr, ref int firstQuoteIdx, ref int inQuoteDelimIdx, ref int secondQuoteIdx)
    {
        // All three outputs are reset first; on a false result they keep whatever the failing step
        // had found, so they are meaningful only after true.
        firstQuoteIdx = -1;
        inQuoteDelimIdx = -1;
        secondQuoteIdx = -1;

        firstQuoteIdx = strEmailAddr.IndexOf("\"", 0);
        if (firstQuoteIdx < 0)
        {
            return false;
        }

        char[] delimiters = new char[] { ';', ',' };
        // The first ';' or ',' after the opening quote counts as inside the name only if it lies
        // before the closing quote.
        inQuoteDelimIdx = strEmailAddr.IndexOfAny(delimiters, firstQuoteIdx + 1);
        if (inQuoteDelimIdx < 0)
        {
            return false;
        }

        secondQuoteIdx = strEmailAddr.IndexOf("\"", firstQuoteIdx + 1);
        if (secondQuoteIdx < 0)
        {
            return false;
        }

        if (inQuoteDelimIdx > secondQuoteIdx)
        {
            return false;
        }

        // An earlier delimiter can only sit before the opening quote, so the quoted name is not
        // the first entry: `a@x; "Doe; Jane" <j@x>` returns false, while `"Doe; Jane" <j@x>` gives
        // indices 0, 4 and 10.
        int firstDelimIdx = strEmailAddr.IndexOfAny(delimiters, 0);
        if (firstDelimIdx < inQuoteDelimIdx)
        {
            return false;
        }
        return true;
    }

    internal static bool IsQuotedFormatAddr(string strEmailAddr)
    {
        if (string.IsNullOrEmpty(strEmailAddr))
        {
            return false;
        }
        return strEmailAddr.Contains("\"");
    }

    internal static bool IsQuotedNDelimFormatAddr(string strEmailAddr)
    {
        int firstQuoteIdx = 0;
        int inQuoteDelimIdx = 0;
        int secondQuoteIdx = 0;

        // This guard keeps null and empty input away from GetQuoteDelimQuote, which calls IndexOf
        // on its argument directly.
        if (!IsQuotedFormatAddr(strEmailAddr))
        {
            return false;
        }
        return GetQuoteDelimQuote(strEmailAddr, ref firstQuoteIdx, ref inQuoteDelimIdx, ref secondQuoteIdx);
    }

    // Splits a list of addresses separated by ';' or ',' while keeping quoted names whole.
    internal static bool SplitEmailAddress(ref string[] emailAddrsOut, string strEmailAddr)
    {
        bool bSplit = false;
        try
        {
            if (string.IsNullOrEmpty(strEmailAddr))
            {
                // Null or empty input sets the output to a one-element array holding an empty
                // string and returns false.
                emailAddrsOut = new string[] { string.Empty };
                return false;
            }

            List<string> addresses = new List<string>();
            char[] delimiters = new char[] { ';', ',' };
            int startIdx = 0;
            int curIdx = 0;
            int delimIdx = -1;
            int addrLength = 0;
            int firstQuoteIdx = -1;
            int secondQuoteIdx = -1;
            string strRemaining = null;
            string strAddr = null;

            SplitEmailAddrStates state = SplitEmailAddrStates.Start;
            while (state != SplitEmailAddrStates.Done)
            {
                switch (state)
                {
                    case SplitEmailAddrStates.Start:
                        // startIdx marks where the current entry begins in the full string; curIdx
                        // may move past it when a quoted name is skipped.
                        startIdx = curIdx;
                        state = SplitEmailAddrStates.SkipQuotedName;
                        break;

                    case SplitEmailAddrStates.SkipQuotedName:
                        // Indices from GetQuoteDelimQuote are relative to strRemaining, so adding
                        // secondQuoteIdx + 1 moves curIdx just past the closing quote and keeps
                        // delimiters inside the name out of the search.
                        strRemaining = strEmailAddr.Substring(curIdx);
                        if (IsQuotedNDelimFormatAddr(strRemaining) &&
                            GetQuoteDelimQuote(strRemaining, ref firstQuoteIdx, ref delimIdx, ref secondQuoteIdx))
                        {
                            curIdx += secondQuoteIdx + 1;
                        }
                        state = SplitEmailAddrStates.FindDelimiter;
                        break;

                    case SplitEmailAddrStates.FindDelimiter:
                        delimIdx = strEmailAddr.IndexOfAny(delimiters, curIdx);
                        if (delimIdx < 0)
                        {
                            // With no delimiter left, the entry runs to the end, since
                            // strRemaining was cut at startIdx and startIdx plus its length equals
                            // the full length.
                            delimIdx = startIdx + strRemaining.Length;
                        }
                        addrLength = delimIdx - startIdx;
                        curIdx = delimIdx + 1;
                        state = SplitEmailAddrStates.ExtractAddress;
                        break;

                    case SplitEmailAddrStates.ExtractAddress:
                        // Blank entries, such as the gap in ";;", trim to empty and are dropped.
                        strAddr = strEmailAddr.Substring(startIdx, addrLength).Trim();
                        if (!string.IsNullOrEmpty(strAddr))
                        {
                            addresses.Add(strAddr);
                        }
                        state = SplitEmailAddrStates.Start;
                        if (curIdx + 1 >= strEmailAddr.Length)
                        {
                            state = SplitEmailAddrStates.Done;
                        }
                        break;
                }
            }

            // Input of only delimiters or spaces leaves the list empty, so false is returned and
            // the output array is left as passed in.
            if (addresses.Count <= 0)
            {
                return false;
            }

            emailAddrsOut = addresses.ToArray();
            bSplit = true;
        }
        catch (Exception)
        {
        }
        return bSplit;
    }

    // Appends "@suffix" to each address that has no domain and joins the list with ','.
    internal static bool AddEmailAddrSuffix(ref string strEmailAddr, string strSuffix)
    {
        bool bAdded = false;
        try
        {
            string[] addresses = null;
            // If splitting fails, the string is left untouched and false is returned.
            if (!SplitEmailAddress(ref addresses, strEmailAddr))
            {
                return false;
            }

            for (int i = 0; i < addresses.Length; i++)
            {
                if (string.IsNullOrEmpty(addresses[i]))
                {
                    continue;
                }

                addresses[i] = addresses[i].Trim();
                // Entries that already have a domain or end in a quoted name are only trimmed.
                // With an empty suffix no entry gets one, so the call just rewrites the list with
                // ',' between trimmed entries.
                if (addresses[i].Contains("@") || addresses[i].EndsWith("\"") || string.IsNullOrEmpty(strSuffix))
                {
                    continue;
                }

                while (addresses[i].Contains("<") && addresses[i].EndsWith(">"))
                {
                    addresses[i] = addresses[i].Substring(0, addresses[i].Length - 1);
                    addresses[i] = addresses[i].Trim();
                }

                addresses[i] = addresses[i] + "@" + strSuffix;
                if (addresses[i].Contains("<") && !addresses[i].EndsWith(">"))
                {
                    addresses[i] = addresses[i] + ">";
                }
            }

            // The list is rebuilt from scratch; true means at least one non-empty entry was
            // written, whether or not any suffix was added.
            strEmailAddr = string.Empty;
            foreach (string strAddr in addresses)
            {
                if (string.IsNullOrEmpty(strAddr))
                {
                    continue;
                }

                if (!string.IsNullOrEmpty(strEmailAddr))
                {
                    strEmailAddr = strEmailAddr + ",";
                }
                strEmailAddr = strEmailAddr + strAddr;
                bAdded = true;
            }
        }
        catch (Exception)
        {
        }
        return bAdded;
    }

    internal static bool IsValidEmailAddr(string strEmailAddr)
    {
        bool bValid = false;
        try
        {
            string[] addresses = null;
            if (!SplitEmailAddress(ref addresses, strEmailAddr))
            {
                return false;
            }

            foreach (string strAddr in addresses)
            {
                // Entries ending in a double quote need no '@'; every other entry does, so "a@x,
                // bob" is invalid because of "bob".
                if (strAddr.EndsWith("\""))
                {
                    continue;
                }

                if (!strAddr.Contains("@"))
                {
                    return false;
                }
            }
            bValid = true;
        }
        catch (Exception)
        {
        }
        return bValid;
    }

    internal static void QualifyEmailAddressWithFqdn(ref string strAddr)
    {
        try
        {
            // Already-valid lists are left alone, so this stage only touches addresses the earlier
            // stages did not complete.
            if (IsValidEmailAddr(strAddr))
            {
                return;
            }

            string strFqdn = GetFullyQualifiedDomainName();
            if (!string.IsNullOrEmpty(strFqdn))
            {
                // Only the last two labels are used: FQDN "srv.corp.example.com" gives suffix
                // "example.com".
                string strDomain = GetDnsDomainName(strFqdn);
                if (string.IsNullOrEmpty(strDomain))
                {
                    return;
                }
                AddEmailAddrSuffix(ref strAddr, strDomain);
            }
        }
        catch (Exception)
        {
        }
    }

    internal static void QualifyWithDelimiter(ref string strAddr)
    {
        // An empty suffix adds no domains, so this only normalizes separators to ',' and trims
        // entries.
        AddEmailAddrSuffix(ref strAddr, string.Empty);
    }

    internal static bool QualifyEmailAddressWithOtherEmailSuffix(ref string strAddr, string strOtherAddr)
    {
        bool bQualified = false;
        try
        {
            // Runs only when this list still lacks a domain and the other list is fully valid, so
            // a suffix can be borrowed from it.
            if (IsValidEmailAddr(strAddr) || !IsValidEmailAddr(strOtherAddr))
            {
                return false;
            }

            string[] otherAddresses = null;
            if (!SplitEmailAddress(ref otherAddresses, strOtherAddr))
            {
                return false;
            }

            string strSuffix = string.Empty;
            foreach (string strOther in otherAddresses)
            {
                if (strOther.EndsWith("\""))
                {
                    continue;
                }

                int atIdx = strOther.IndexOf("@");
                // Entries without '@', or with '@' at index 0 and no local part, are skipped.
                if (atIdx <= 0)
                {
                    continue;
                }

                int suffixLength = strOther.Length - (atIdx + 1);
                int closeIdx = strOther.IndexOf(">");
                if (closeIdx >= 0)
                {
                    suffixLength = closeIdx - 1 - atIdx;
                }

                strSuffix = strOther.Substring(atIdx + 1, suffixLength);
                strSuffix = strSuffix.Trim();
                // The first entry that yields a non-empty suffix wins.
                if (!string.IsNullOrEmpty(strSuffix))
                {
                    break;
                }
            }

            if (!string.IsNullOrEmpty(strSuffix))
            {
                bQualified = AddEmailAddrSuffix(ref strAddr, strSuffix);
            }
        }
        catch (Exception)
        {
        }
        return bQualified;
    }

    internal static void QualifyEmailAddressWithSmtphost(ref string strAddr, string strSmtpServer)
    {
        try
        {
            if (IsValidEmailAddr(strAddr))
            {
                return;
            }

            if (string.IsNullOrEmpty(strSmtpServer))
            {
                return;
            }

            // A failing DNS lookup throws and is caught, leaving the address unchanged.
            IPHostEntry hostEntry = Dns.GetHostEntry(strSmtpServer);
            string strHostName = hostEntry.HostName;
            // An IP address that resolves back to the same text gives no name, so nothing is
            // added; otherwise the full resolved host name, not just its domain, becomes the
            // suffix.
            if (0 == string.Compare(strSmtpServer, strHostName, true) && IsIpAddress(strSmtpServer))
            {
                return;
            }

            AddEmailAddrSuffix(ref strAddr, strHostName);
        }
        catch (Exception)
        {
        }
    }

    // Tries ever wider sources for a missing domain until both address lists are valid.
    internal static unsafe void NormalizeEmailAddress(ref string strFrom, ref string strTo, CSnapMgrNotify* pNotify, string strSmtpServer)
    {
        try
        {
            QualifyWithDelimiter(ref strFrom);
            QualifyWithDelimiter(ref strTo);
            // Each stage is followed by AreEmailAddrsValid with a label naming that stage, and the
            // first passing check ends the method.
            if (AreEmailAddrsValid(pNotify, strFrom, strTo, strSmtpServer, "Start qualify"))
            {
                return;
            }

            QualifyEmailAddressWithSmtphost(ref strFrom, strSmtpServer);
            QualifyEmailAddressWithSmtphost(ref strTo, strSmtpServer);
            if (AreEmailAddrsValid(pNotify, strFrom, strTo, strSmtpServer, "Qualify with Smtp"))
            {
                return;
            }

            QualifyEmailAddressWithFqdn(ref strFrom);
            QualifyEmailAddressWithFqdn(ref strTo);
            if (AreEmailAddrsValid(pNotify, strFrom, strTo, strSmtpServer, "Qualify with fqdn"))
            {
                return;
            }

            // To borrows a suffix from From first, then From from To; each helper returns early
            // when its target is already valid.
            QualifyEmailAddressWithOtherEmailSuffix(ref strTo, strFrom);
            QualifyEmailAddressWithOtherEmailSuffix(ref strFrom, strTo);
            AreEmailAddrsValid(pNotify, strFrom, strTo, strSmtpServer, "Qualify with other email");
        }
        catch (Exception)
        {
        }
    }

    internal static unsafe int IsLocalServerName(CSnapMgrNotify* pNotify, ushort* wszInputSvrName)
    {
        string strFqdn = GetFullyQualifiedDomainName();
        // The input is read as a null-terminated UTF-16 string and compared case-insensitively
        // with the whole local FQDN, so on a machine with a DNS domain a bare host name gives 0,
        // as does a failed FQDN lookup.
        if (!string.IsNullOrEmpty(strFqdn) && string.Compare(strFqdn, new string((char*)wszInputSvrName), true) == 0)
        {
            return 1;
        }
        return 0;
    }
}
