/*
 * Holds one process-wide set of public option fields, reached through Instance, which creates it
 * on first access with double-checked locking so that concurrent callers all get the same object.
 * Callers read and write the fields directly and take no lock of their own.
 */
namespace SMSQLUISnapIn
{
using System;
using Microsoft.ManagementConsole;
using System.Windows.Forms;
using System.ServiceModel;

   public sealed class CloneResyncOptionDataStruct
   {
      private static volatile CloneResyncOptionDataStruct instance;
      private static object syncRoot = new Object();

      public bool bCloneResyncOptionChecked;
      public DateTime ResyncStartFrom;
      public decimal ReSyncEvery;
      public string unit;
      public bool bTerminateConnCheck;
      public bool bAutoDeleteOptionChecked;
      public bool bAutoDeleteOptionCheckEnable;
      public DateTime DeletStartFrom;
      public decimal Days;
      public decimal Hours;
      public decimal Minutes;
      private CloneResyncOptionDataStruct()
      { }

      public static CloneResyncOptionDataStruct Instance
      {
         get
         {
            if (instance == null)
            {
               lock (syncRoot)
               {
                  // Checked again inside the lock because another thread may have created the
                  // instance between the first check and taking the lock.
                  if (instance == null)
                     instance = new CloneResyncOptionDataStruct();
               }
            }

            return instance;
         }
      }
   }
}
