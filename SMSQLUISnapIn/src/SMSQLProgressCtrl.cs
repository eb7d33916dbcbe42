/*
 * SMSQLTime wraps a DateTime and gives its parts as strings, with month, day, hour, minute and
 * second padded to two digits for building time-based text. SMSQLProgressCtrl is a ProgressBar
 * with helper methods in which setting a position or step returns the previous value. Each of
 * these helpers routes through SetPos or the base Value and Step properties.
 */
using System.Windows.Forms;
using System;

namespace SMSQLUISnapIn
{
    public class SMSQLTime
    {
        /// <summary>
        /// The DateTime.Now default is replaced by the constructor argument, since the only
        /// constructor assigns m_Time.
        /// </summary>
        public DateTime m_Time = DateTime.Now;
        public SMSQLTime(DateTime time)
        {
        m_Time=time;
        }
        public string Month
        {
            get
            {
                int nMonth = m_Time.Month;
                // Values below 10 get a leading zero, so 7 becomes "07" and 12 stays "12". Day,
                // Minutes, Seconds and Hours pad the same way.
                if(nMonth<10)
                {
                    return "0"+Convert.ToString(nMonth);
                }
                return Convert.ToString(nMonth);
            }
        }
        public string Day
        {
            get
            {
                int nDay = m_Time.Day;
                if(nDay<10)
                {
                    return "0"+Convert.ToString(nDay);
                }
                return Convert.ToString(nDay);
            }

        }
        public string Minutes
        {
            get
            {
                int nMinutes = m_Time.Minute;
                if(nMinutes<10)
                {
                    return "0"+Convert.ToString(nMinutes);
                }
                return Convert.ToString(nMinutes);
            }
        }

        public string Seconds
        {
            get
            {
                int nSeconds = m_Time.Second;
                if(nSeconds<10)
                {
                    return "0"+Convert.ToString(nSeconds);
                }
                return Convert.ToString(nSeconds);
            }
        }

        public string Hours
        {
            get
            {
                int nHours = m_Time.Hour;
                if(nHours<10)
                {
                    return "0"+Convert.ToString(nHours);
                }
                return Convert.ToString(nHours);
            }
        }
        public string Year
        {
            // Year is returned as is, without padding.
            get { return Convert.ToString(m_Time.Year);}
                
        }
    }
    public class SMSQLProgressCtrl : System.Windows.Forms.ProgressBar
    {
        public SMSQLProgressCtrl()
        {
            this.Value=0;
            this.Step = 1;
            this.Maximum = 100;
            this.Minimum = 0;
            this.ForeColor=System.Drawing.Color.Green;
            InitializeComponent();
        }

        public void InitializeComponent()
        {
        }
        public void SetRange(int nLower, int nUpper)
        {
            this.Maximum=nUpper;
            this.Minimum=nLower;
        }
        /// <summary>
        /// Returns the old position, not the new one. The ProgressBar Value setter throws
        /// ArgumentOutOfRangeException when nPos lies outside Minimum..Maximum, so callers must
        /// keep positions in range.
        /// </summary>
        public int SetPos(int nPos)
        {
            int nOldPos=Value;
            Value=nPos;
            return nOldPos;
        }
        public int StepIt()
        {
            // With Value 40 and Step 1 the bar moves to 41 and 40 is returned.
            return SetPos(Value+Step);
        }
        public int OffsetPos(int nPos)
        {
            // nPos is a signed offset from the current position, not an absolute one.
            return SetPos(Value+nPos);
        }
        public int SetStep(int nStep)
        {
            // The old step is kept so it can be returned after the change.
            int nOldStep=Step;
            Step=nStep;
            return nOldStep;
        }

        public void GetRange(out int nLower, out int nUpper)
        {
            nUpper=Maximum;
            nLower= Minimum;
        }

        public int GetPos()
        {
            return Value;
        }
    }
}
