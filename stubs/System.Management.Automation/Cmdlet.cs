// Stand-in for Windows PowerShell's automation library (System.Management.Automation), written from
// this project's callers: the cmdlet base classes and what a running cmdlet writes to. A cmdlet
// created with `new` outside a pipeline has no runtime: its writes are dropped, ShouldProcess and
// ShouldContinue answer yes, and ThrowTerminatingError throws the record's exception.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace System.Management.Automation
{
    public abstract class Cmdlet
    {
        internal CommandRuntime Runtime;

        protected virtual void BeginProcessing()
        {
        }

        protected virtual void ProcessRecord()
        {
        }

        protected virtual void EndProcessing()
        {
        }

        protected virtual void StopProcessing()
        {
        }

        internal void DoBeginProcessing() => BeginProcessing();
        internal void DoProcessRecord() => ProcessRecord();
        internal void DoEndProcessing() => EndProcessing();

        /// <summary>True once a terminating error has stopped the pipeline.</summary>
        public bool Stopping => Runtime != null && Runtime.State.StopRecord != null;

        public void WriteObject(object sendToPipeline)
        {
            if (Runtime == null)
                return;
            Runtime.ThrowIfStopping();
            Runtime.Output(sendToPipeline);
        }

        public void WriteObject(object sendToPipeline, bool enumerateCollection)
        {
            if (enumerateCollection && sendToPipeline is IEnumerable items && !(sendToPipeline is string))
            {
                foreach (object item in items)
                    WriteObject(item);
            }
            else
            {
                WriteObject(sendToPipeline);
            }
        }

        public void WriteError(ErrorRecord errorRecord)
        {
            if (Runtime == null)
                return;
            Runtime.ThrowIfStopping();
            errorRecord.CommandName = errorRecord.CommandName ?? Runtime.CommandName;
            Runtime.State.Host.WriteError(errorRecord);
        }

        public void WriteWarning(string text)
        {
            if (Runtime == null)
                return;
            Runtime.ThrowIfStopping();
            Runtime.State.Host.WriteWarning(text);
        }

        public void WriteVerbose(string text)
        {
            if (Runtime == null)
                return;
            Runtime.ThrowIfStopping();
            if (Runtime.Verbose)
                Runtime.State.Host.WriteVerbose(text);
        }

        public void WriteDebug(string text)
        {
            if (Runtime == null)
                return;
            Runtime.ThrowIfStopping();
            if (Runtime.Debug)
                Runtime.State.Host.WriteDebug(text);
        }

        public void WriteProgress(ProgressRecord progressRecord)
        {
            if (Runtime == null)
                return;
            Runtime.ThrowIfStopping();
            Runtime.State.Host.WriteProgress(progressRecord);
        }

        /// <summary>The command detail (pipeline execution log) is not kept by this host.</summary>
        public void WriteCommandDetail(string text)
        {
            Runtime?.ThrowIfStopping();
        }

        // -WhatIf and -Confirm are not offered, so every action goes ahead.
        public bool ShouldProcess(string target)
        {
            Runtime?.ThrowIfStopping();
            return true;
        }

        public bool ShouldProcess(string target, string action)
        {
            Runtime?.ThrowIfStopping();
            return true;
        }

        public bool ShouldProcess(string verboseDescription, string verboseWarning, string caption)
        {
            Runtime?.ThrowIfStopping();
            return true;
        }

        public bool ShouldProcess(string verboseDescription, string verboseWarning, string caption, out ShouldProcessReason shouldProcessReason)
        {
            Runtime?.ThrowIfStopping();
            shouldProcessReason = ShouldProcessReason.None;
            return true;
        }

        /// <summary>Asks the host's user; with no user to ask (no answer) the answer is no.</summary>
        public bool ShouldContinue(string query, string caption)
        {
            bool yesToAll = false, noToAll = false;
            return ShouldContinue(query, caption, ref yesToAll, ref noToAll);
        }

        public bool ShouldContinue(string query, string caption, ref bool yesToAll, ref bool noToAll)
        {
            if (Runtime == null)
                return true;
            Runtime.ThrowIfStopping();
            if (yesToAll)
                return true;
            if (noToAll)
                return false;
            string answer = Runtime.State.Host.Prompt(query, caption);
            if (answer == null)
                return false;
            answer = answer.Trim().ToUpperInvariant();
            yesToAll = answer == "A";
            noToAll = answer == "L";
            return answer.Length == 0 || answer == "Y" || answer == "YES" || yesToAll;
        }

        /// <summary>
        /// Records the error as the pipeline's result and stops the pipeline: the cmdlet's code sees
        /// a PipelineStoppedException, and so does every later write.
        /// </summary>
        public void ThrowTerminatingError(ErrorRecord errorRecord)
        {
            if (Runtime == null)
                throw errorRecord.Exception ?? new RuntimeException(errorRecord.FullyQualifiedErrorId);
            Runtime.ThrowIfStopping();
            errorRecord.CommandName = errorRecord.CommandName ?? Runtime.CommandName;
            Runtime.State.StopRecord = errorRecord;
            throw new PipelineStoppedException();
        }
    }

    public abstract class PSCmdlet : Cmdlet
    {
    }

    /// <summary>Where one running cmdlet writes: its pipeline's state and the next stage.</summary>
    internal sealed class CommandRuntime
    {
        internal string CommandName;
        internal PipelineState State;
        internal CommandTable Commands;
        internal Action<object> Output;
        internal bool Verbose;
        internal bool Debug;

        internal void ThrowIfStopping()
        {
            if (State.StopRecord != null)
                throw new PipelineStoppedException();
        }
    }

    internal sealed class PipelineState
    {
        internal HostSink Host;
        internal ErrorRecord StopRecord;
    }

    /// <summary>
    /// The host's side of a pipeline: keeps the output and errors; a host program overrides the
    /// methods to show them and to ask its user.
    /// </summary>
    internal class HostSink
    {
        internal readonly Collection<PSObject> Results = new Collection<PSObject>();
        internal readonly ArrayList Errors = new ArrayList();

        internal virtual void WriteOutput(object sendToPipeline)
        {
            Results.Add(sendToPipeline == null ? null : sendToPipeline as PSObject ?? new PSObject(sendToPipeline));
        }

        internal virtual void WriteError(ErrorRecord errorRecord)
        {
            Errors.Add(errorRecord);
        }

        internal virtual void WriteWarning(string text)
        {
        }

        internal virtual void WriteVerbose(string text)
        {
        }

        internal virtual void WriteDebug(string text)
        {
        }

        internal virtual void WriteProgress(ProgressRecord progressRecord)
        {
        }

        /// <summary>The user's answer (Y, A, N, L or empty for the default yes), or null when there is no user.</summary>
        internal virtual string Prompt(string query, string caption)
        {
            return null;
        }
    }
}
