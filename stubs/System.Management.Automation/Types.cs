// Stand-in for Windows PowerShell's automation library (System.Management.Automation), written from
// this project's callers: switch values, error records, the wrapper of pipeline objects, the
// snap-in base class and the exceptions the callers catch.
using System;

namespace System.Management.Automation
{
    /// <summary>The value of a switch parameter: true when the switch is given.</summary>
    public struct SwitchParameter
    {
        private readonly bool isPresent;

        public SwitchParameter(bool isPresent)
        {
            this.isPresent = isPresent;
        }

        public static implicit operator bool(SwitchParameter switchParameter) => switchParameter.isPresent;

        public static implicit operator SwitchParameter(bool value) => new SwitchParameter(value);

        public override string ToString() => isPresent.ToString();
    }

    public enum ErrorCategory
    {
        NotSpecified,
        OpenError,
        CloseError,
        InvalidArgument,
        InvalidOperation,
        InvalidResult,
        MetadataError,
        ObjectNotFound,
        OperationStopped,
        ConnectionError,
    }

    /// <summary>An error a cmdlet writes or ends with.</summary>
    public class ErrorRecord
    {
        public ErrorRecord(Exception exception, string errorId, ErrorCategory errorCategory, object targetObject)
        {
            Exception = exception;
            FullyQualifiedErrorId = errorId;
            Category = errorCategory;
            TargetObject = targetObject;
        }

        public Exception Exception { get; }
        public string FullyQualifiedErrorId { get; }
        public ErrorCategory Category { get; }
        public object TargetObject { get; }

        /// <summary>The name of the command that wrote the record, set by the pipeline.</summary>
        internal string CommandName { get; set; }

        public override string ToString() => Exception != null ? Exception.Message : FullyQualifiedErrorId;
    }

    /// <summary>Wraps an object written to the pipeline.</summary>
    public class PSObject
    {
        public PSObject(object obj)
        {
            BaseObject = obj;
        }

        public object BaseObject { get; }

        public override string ToString() => BaseObject == null ? string.Empty : BaseObject.ToString();
    }

    /// <summary>Base class of a snap-in: the assembly that holds it is the one whose cmdlets load.</summary>
    public abstract class PSSnapIn
    {
        public abstract string Name { get; }
        public abstract string Vendor { get; }
        public abstract string Description { get; }
        public virtual string VendorResource => null;
        public virtual string DescriptionResource => null;
    }

    /// <summary>A failure raised while running a command line; ErrorRecord tells what failed.</summary>
    public class RuntimeException : Exception
    {
        public RuntimeException(string message)
            : base(message)
        {
        }

        public RuntimeException(string message, Exception innerException, ErrorRecord errorRecord)
            : base(message, innerException)
        {
            ErrorRecord = errorRecord;
        }

        public ErrorRecord ErrorRecord { get; }
    }

    /// <summary>Thrown to a cmdlet's code once its pipeline has been stopped by a terminating error.</summary>
    public class PipelineStoppedException : RuntimeException
    {
        public PipelineStoppedException()
            : base("The pipeline has been stopped.")
        {
        }
    }

    /// <summary>A snap-in that cannot be found or loaded, or loads only in part.</summary>
    public class PSSnapInException : RuntimeException
    {
        public PSSnapInException(string message)
            : base(message)
        {
        }
    }

    public enum ShouldProcessReason
    {
        None = 0,
        WhatIf = 1,
    }

    /// <summary>A progress report a cmdlet writes.</summary>
    public class ProgressRecord
    {
        public ProgressRecord(int activityId, string activity, string statusDescription)
        {
            ActivityId = activityId;
            Activity = activity;
            StatusDescription = statusDescription;
        }

        public int ActivityId { get; }
        public string Activity { get; }
        public string StatusDescription { get; }
    }
}
