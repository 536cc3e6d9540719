/*
 * Holds one decoded reading: a timestamp, flags unpacked from a 16-bit status word, and up to
 * eight values. CompareTo orders readings by LogTime, so sorting a list of them puts it in time
 * order.
 */
using System;

namespace USB_link
{
    public class log_c : IComparable
    {
        public class status_c
        {
            public bool breaked;
            public bool last_value;
            public bool errors;
            public bool warnings;
            public bool is_interval_log;

            public int ignored;

            public status_c() { }
            public status_c(int status) { set_status(status); }
            public void set_status(int status)
            {
                // A flag is true when its bit is clear, so 0xFFFF means no flags are set.
                breaked = BitGet(status, 0);
                last_value = BitGet(status, 1);
                errors = BitGet(status, 2);
                warnings = BitGet(status, 3);

                // Keeps bits 5 to 15; bit 4 is not stored in any field.
                ignored = status & 0xFFE0;
            }
            private bool BitGet(int test_var, byte bit_nr)
            {
                int bit_mask = 1 << bit_nr;
                if ((test_var & bit_mask) == bit_mask)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            private int BitSet(int current_status, byte bit_nr)
            {
                int bit_mask = 1 << bit_nr;
                current_status &= ~bit_mask;
                return current_status;
            }
            public override string ToString()
            {
                // This reverses set_status: it starts from all ones and clears one bit for each
                // true flag. Example: breaked and errors true gives 0xFFFA, printed as 65530,
                // which set_status decodes back to the same flags.
                int status = 0xFFFF;
                if (breaked) status = BitSet(status, 0);
                if (last_value) status = BitSet(status, 1);
                if (errors) status = BitSet(status, 2);
                if (warnings) status = BitSet(status, 3);

                return status.ToString();
            }
        }

        private const byte LOG_MAX_VALUES = 8;

        public DateTime LogTime;

        public int CompareTo(object obj)
        {
            if (obj == null) return 1;
            log_c vlog = obj as log_c;
            if (vlog != null)
                return LogTime.CompareTo(vlog.LogTime);
            else
                throw new ArgumentException("Object is not a Log");
        }

        public status_c status = new status_c();
        public double[] logged_val = new double[LOG_MAX_VALUES];
    }


}
