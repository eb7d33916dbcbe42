/*
 * Holds the deletion settings applied after a backup and validates them, along with the retention
 * text a user types. bDel turns deletion on, and bDelInExcess decides whether fDeleteKeep is a
 * number of snapshots to keep or a number of days. ValidateDeletionOptions reports problems in
 * warning dialogs through SMSQLErrorHandler; the two string checks only return a result.
 */
using System;

namespace SMSQLClientCommon
{
    public class SmSqlDelOptions
    {
        public bool bDel = false;
        public bool bDelInExcess = false;
        /// <summary>
        /// -1 means no value has been chosen; with bDel set it fails both the count and the day
        /// checks in ValidateDeletionOptions.
        /// </summary>
        public float fDeleteKeep = -1f;

        /// <summary>
        /// Gives the same values as the field initializers of a fresh instance.
        /// </summary>
        public static SmSqlDelOptions GetDefaultDeleteOptions()
        {
            SmSqlDelOptions deletionOptions = new SmSqlDelOptions();
            deletionOptions.bDel = false;
            deletionOptions.bDelInExcess = false;
            deletionOptions.fDeleteKeep = -1f;

            return deletionOptions;
        }

        /// <summary>
        /// Returns false only when deletion is on and fDeleteKeep is out of range. A null argument
        /// and unexpected errors show a warning but return true, and with bDel off nothing else is
        /// checked.
        /// </summary>
        public static bool ValidateDeletionOptions(SmSqlDelOptions delOptions)
        {
            try
            {
                if (delOptions == null)
                {
                    SMSQLErrorHandler.ProcessSmSqlException("Error: The deletion options are null/empty.",
                        System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                    return true;
                }

                if (true != delOptions.bDel)
                    return true;

                if (delOptions.bDelInExcess == true)                 //Check for invalid no of backups to keep
                {
                    // Count mode accepts 1 through FILER_MAX_SNAPSHOT inclusive. fDeleteKeep is a
                    // float and is not checked for a whole number, so 2.5 passes.
                    if (delOptions.fDeleteKeep > SMSQLKeyStringsBase.FILER_MAX_SNAPSHOT || delOptions.fDeleteKeep < 1f)
                    {
                        SMSQLErrorHandler.ProcessSmSqlException("Invalid number of snapshots to keep after the backup.",
                            System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                        return false;
                    }
                }
                else                                            //Check for invalid no of days for  backups
                {
                    // Day mode accepts 0 and above, so 0 is valid here although it fails the count
                    // check.
                    if (delOptions.fDeleteKeep < 0f)
                    {
                        SMSQLErrorHandler.ProcessSmSqlException("Invalid number of snapshots to keep after the backup.",
                            System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                        return false;
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                SMSQLErrorHandler.ProcessSmSqlException("An error occured while validating the backup deletion options.", ex, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                return true;
            }
            catch
            {
                SMSQLErrorHandler.ProcessSmSqlException("An error occured while validating the backup deletion options.",
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                return true;
            }
        }

        /// <summary>
        /// This routine will validate day based retention. It will return false if some error occurs while validation or if number is not numeric or is less than 0.
        /// </summary>
        /// <param name="strDays"></param>
        /// <returns></returns>
        public static bool ValidateDayBasedRetention(string strDays)
        {
            try
            {
                // Null or empty text is rejected before any parsing.
                if (string.IsNullOrEmpty(strDays))
                    return false;

                #region Check for int32

                bool bCheck = true;
                try
                {
                    Convert.ToInt32(strDays);     //Check whether it is int32 or not
                }
                catch (Exception)
                {
                    bCheck = false;
                }
                catch
                {
                    bCheck = false;
                }

                #endregion Check for int32

                #region Check for 0 or more

                double fRet = Convert.ToDouble(strDays);
                bCheck = true;
                if (fRet < 0d)     //0 is valid number
                {
                    bCheck = false;
                }

                #endregion Check for 0 or more

                return bCheck;
            }
            catch (Exception)
            {
                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// This routine will validate number based retention. It will return false if some error occurs while validation, if number is not int32 or if it contains a decimal point.
        /// </summary>
        /// <param name="strNo"></param>
        /// <returns></returns>
        public static bool ValidateNoBasedRetention(string strNo)
        {
            try
            {
                if (string.IsNullOrEmpty(strNo))
                    return false;

                #region Check for int32

                bool bCheck = true;
                try
                {
                    // Convert.ToInt32 rejects non-numeric text, decimals such as "2.5" and values
                    // outside the int range such as "3000000000". Negative whole numbers such as
                    // "-3" still pass.
                    Convert.ToInt32(strNo);                          //Check whether it is int32 or not
                }
                catch (Exception)
                {
                    bCheck = false;
                }
                catch
                {
                    bCheck = false;
                }

                #endregion Check for int32

                #region Check for double

                // A period anywhere in the text also makes the result false.
                int iVal = strNo.IndexOf(".");
                if (iVal != -1)
                    bCheck = false;

                #endregion Check for double

                return bCheck;
            }
            catch (Exception)
            {
                return false;
            }
            catch
            {
                return false;
            }
        }
    }
}
