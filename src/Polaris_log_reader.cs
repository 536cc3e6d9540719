/*
 * Rebuilds a device's flash image from received protocol frames and decodes it into readings
 * grouped by log ID. The constructor copies each frame's 56-byte payload end to end, with the last
 * frame adding only its size field minus 8. It then walks a chain of 30-byte log headers that
 * starts at offset 0, where each header points to the next by an absolute offset. Each record read
 * under a header becomes a log_c whose time is the header's start time plus a 16-bit offset. The
 * readings are appended to the list stored in Log under the header's log ID.
 */
using System;
using System.Collections.Generic;
using USB_link;
using System.Collections;

namespace USB_link
{
    class polaris_log_reader
    {
        /// <summary>
        /// Number of value slots a record can carry, one per bit of a header's enabled_values byte.
        /// </summary>
        private const byte LOG_MAX_VALUES = 8;
        public string[] units_in_log = { "%Sat", "deg", "mg/L" };

        private byte[] flash_memmory = null;

        /// <summary>
        /// Keys are boxed byte log IDs and values are List&lt;log_c&gt;. Several headers with the
        /// same ID add to one list, in chain order.
        /// </summary>
        public Hashtable Log = new Hashtable();

        #region private classes
        private class linked_node_c
        {
            /// <summary>
            /// Absolute byte offsets into flash_memmory; 0xFFFFFFFF marks the end of a chain.
            /// </summary>
            public long prev_log_header_ptr;
            public long next_log_header_ptr;

            public linked_node_c() { }
            public linked_node_c(long prev, long next) { prev_log_header_ptr = prev; next_log_header_ptr = next; }
        }

        private class log_header_c
        {
            public byte version;
            public byte enabled_values;
            public long start_epoch_sec;
 
            public linked_node_c time;
            public linked_node_c id;

            public UInt32 this_log_count;
            public UInt32 interval;
            public UInt32 this_log_head_id;

            public byte this_log_id;
            public byte setting;
        }
        #endregion
        #region constructors and destructors
        public polaris_log_reader() { }
        public polaris_log_reader(ul_ir_protokol rx_memmory)
        {
            // Example: three frames whose last size field is 28 give 2 * 56 + 20 = 132 bytes.
            int flash_size = ((rx_memmory.all_frames.Length - 1) * 56)
                    + (rx_memmory.all_frames[rx_memmory.all_frames.Length - 1].head.size - 8);  // - checksum (the head and tail has been removed already)

            flash_memmory = new byte[flash_size];

            // copy all rx_memmory to flash memmory
            for (long at_flash = 0; at_flash < rx_memmory.all_frames.Length; at_flash++)
            {
                // A missing frame is skipped, so its 56 bytes stay zero in the image.
                if (rx_memmory.all_frames[at_flash] != null)
                {
                    if (at_flash < rx_memmory.all_frames.Length - 1)
                    {
                        Array.Copy(rx_memmory.all_frames[at_flash].buffer, 0, flash_memmory, (at_flash * 56), 56);
                    }
                    else
                    {
                        Array.Copy(rx_memmory.all_frames[at_flash].buffer, 0, flash_memmory, at_flash * 56, rx_memmory.all_frames[rx_memmory.all_frames.Length - 1].head.size - 8);
                    }
                }
            }
            // Decoding happens at construction, so Log is complete as soon as the constructor
            // returns.
            convert_flash_to_log();
        }

        #endregion

        #region private functions 
        private void convert_flash_to_log()
        {
            long pos_in_flash = 0;
            log_header_c header = new log_header_c();
            header.time = new linked_node_c();      // just get it going, below.
            header.id = new linked_node_c();        // references exceptions otherwise

            // The first pass reads the header at offset 0 because the fresh node's next pointer
            // starts at 0. Later passes follow the time chain, not the id chain, until the pointer
            // is all ones or lands outside the image.
            while ((header.time.next_log_header_ptr != UInt32.MaxValue) && (pos_in_flash < flash_memmory.Length))
            {
                // the log ALWAYS starts with a valid header.
                pos_in_flash = header.time.next_log_header_ptr;
                // A header cut off at the end of the image ends the walk.
                if (pos_in_flash + 30 > flash_memmory.Length) break;
                // Header layout, 30 bytes, little-endian: version, value mask, start time (4),
                // time prev/next (4+4), id prev/next (4+4), count, interval, head id (2 each), log
                // ID, setting.
                header.version = flash_memmory[pos_in_flash++];
                // Only layout version 1 is understood; any other byte, such as erased flash, ends
                // the walk.
                if (header.version != 1) break;
                header.enabled_values = flash_memmory[pos_in_flash++];
                header.start_epoch_sec = flash_memmory[pos_in_flash++]
                                    + (((long)flash_memmory[pos_in_flash++]) << 8)
                                    + (((long)flash_memmory[pos_in_flash++]) << 16)
                                    + (((long)flash_memmory[pos_in_flash++]) << 24);
                
                

                long prev_log_header_ptr = flash_memmory[pos_in_flash++]
                                + (((long)flash_memmory[pos_in_flash++]) << 8)
                                + (((long)flash_memmory[pos_in_flash++]) << 16)
                                + (((long)flash_memmory[pos_in_flash++]) << 24);
                long next_log_header_ptr = flash_memmory[pos_in_flash++]
                                + (((long)flash_memmory[pos_in_flash++]) << 8)
                                + (((long)flash_memmory[pos_in_flash++]) << 16)
                                + (((long)flash_memmory[pos_in_flash++]) << 24);
                header.time.prev_log_header_ptr = prev_log_header_ptr;
                header.time.next_log_header_ptr = next_log_header_ptr;

                prev_log_header_ptr = flash_memmory[pos_in_flash++]
                                + (((long)flash_memmory[pos_in_flash++]) << 8)
                                + (((long)flash_memmory[pos_in_flash++]) << 16)
                                + (((long)flash_memmory[pos_in_flash++]) << 24);
                next_log_header_ptr = flash_memmory[pos_in_flash++]
                                + (((long)flash_memmory[pos_in_flash++]) << 8)
                                + (((long)flash_memmory[pos_in_flash++]) << 16)
                                + (((long)flash_memmory[pos_in_flash++]) << 24);
                header.id.prev_log_header_ptr = prev_log_header_ptr;
                header.id.next_log_header_ptr = next_log_header_ptr;

                header.this_log_count = flash_memmory[pos_in_flash++]
                                + ((uint)flash_memmory[pos_in_flash++] << 8);
                header.interval = flash_memmory[pos_in_flash++]
                                + ((uint)flash_memmory[pos_in_flash++] << 8);
                header.this_log_head_id = flash_memmory[pos_in_flash++]
                                + ((uint)flash_memmory[pos_in_flash++] << 8);

                header.this_log_id = flash_memmory[pos_in_flash++];
                header.setting = flash_memmory[pos_in_flash++];

                List<log_c> new_log = new List<log_c>();
                // Each record is a 2-byte status, then a 2-byte time offset, then 4 bytes for each
                // enabled value. The bounds test stops early when the image ends before the
                // header's count is reached.
                for(int i=0; (i<header.this_log_count) && (pos_in_flash + 4 <= flash_memmory.Length); i++)
                {
                    log_c reading = new log_c();
                    reading.status.set_status(flash_memmory[pos_in_flash++]
                            + (flash_memmory[pos_in_flash++] << 8));
                    UInt32 log_time = (UInt32)(flash_memmory[pos_in_flash++]
                            + (flash_memmory[pos_in_flash++] << 8));

                    // The 16-bit offset allows at most 65535 seconds after the header's start
                    // time.
                    reading.LogTime = convert_julian_to_datetime(log_time + (ulong)header.start_epoch_sec);
                    // covert log time
                    for (int log_val = 0; log_val < LOG_MAX_VALUES && pos_in_flash + 4 <= flash_memmory.Length; log_val++)
                    {
                        // Bit n set in enabled_values means slot n is present. For example, 0x05
                        // fills slots 0 and 2 and makes the record 4 + 8 = 12 bytes, while absent
                        // slots stay 0.
                        byte check_bit = (byte)(1 << log_val);
                        if ((header.enabled_values & check_bit) == check_bit)
                        {
                            // BitConverter reads in the host's byte order, which matches the
                            // little-endian fields only on a little-endian machine.
                            reading.logged_val[log_val] = BitConverter.ToSingle(flash_memmory, (int)pos_in_flash);
                            pos_in_flash += 4;
                        }
                    }
                    new_log.Add(reading);
                }
                if (Log.ContainsKey(header.this_log_id))
                {
                    ((List<log_c>)Log[header.this_log_id]).AddRange(new_log);
                }
                else
                {
                    Log.Add(header.this_log_id, new_log);
                }
            }
        }
        
        /// <summary>
        /// Turns seconds since 1970-01-01 into a date. It splits off the time of day, converts the
        /// day count to a Julian day number, and runs the integer Julian-to-Gregorian steps. The
        /// kind is set to Local, but no offset is applied.
        /// </summary>
        private DateTime convert_julian_to_datetime(ulong unix_julian)
        {
            ulong rest = unix_julian % 86400;
            unix_julian -= rest;
            int sec = (int)(rest % 60);
            rest -= (ulong)sec;
            // rest % 3600 holds minutes times 60 at this point, and it is divided by 60 below.
            // Example: 90125 s leaves rest 3725, giving sec 5, then min 120, then hour 1, then min
            // 2.
            int min = (int)(rest % 3600);
            rest -= (ulong)min;
            int hour = (int)(rest / 3600);
            min = min / 60;

            unix_julian /= 86400;
            // 2440588 is the Julian day number of 1970-01-01, so day 1 becomes 2440589.
            unix_julian += 2440588;

            ulong a = unix_julian + 32044;
            ulong b = (4 * a + 3) / 146097;
            ulong c = a - (146097 * b) / 4;
            ulong d = (4 * c + 3) / 1461;
            ulong e = c - (1461 * d / 4);
            ulong m = (5 * e + 2) / 153;

            // Tracing 2440589: a = 2472633, b = 67, c = 25509, d = 69, e = 307, m = 10. That gives
            // day 2, month 1 and year 1970, so 90125 s decodes to 1970-01-02 01:02:05.
            int day = (int)(e - (153 * m + 2) / 5 + 1);
            int month = ((int)(m < 10 ? m + 3 : m - 9));
            int year = (int)(100 * b + d - 4800 + m / 10);
            DateTime date_time = new DateTime(year, month, day, hour, min, sec, DateTimeKind.Local);
            return date_time;
        }
        #endregion 
    }

}
