/*
 * Rebuilds the unit's flash memory from the frames of a finished log transfer and decodes the log
 * headers in it into timestamped samples. The constructor joins the frames' payloads into
 * flash_memmory and then runs convert_flash_to_log. That method follows each header's next pointer
 * and lets its version byte choose read_first_version or read_second_version. Both readers parse
 * the header, read its samples, convert their times with convert_julian_to_datetime and add them
 * to Log under the header's log id. Log is the caller's table, so samples from several transfers
 * collect in one place.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;


namespace USB_link
{
    class tgp_log_reader
    {
        /// <summary>
        /// Upper bound on values per sample: one for each bit of the byte-wide enable mask.
        /// </summary>
        private const byte LOG_MAX_VALUES = 8;

        /// <summary>
        /// Eight display names, as many as LOG_MAX_VALUES.
        /// </summary>
        public string[] units_in_log = { 
            "%Saturated O2", 
            "Temperature", 
            "%Saturated gas", 
            "Barometer", 
            "%Volume other gasses",
            "mg/L O2",
            "%Volume O2",
            "%Saturated Other gasses"
        };

        /// <summary>
        /// Flash image rebuilt by the constructor; header pointers read from it are byte offsets
        /// into this array.
        /// </summary>
        public byte[] flash_memmory = null;

        /// <summary>
        /// Decoded samples keyed by the boxed byte log id, each value being a List&lt;log_c&gt;.
        /// </summary>
        public System.Collections.Hashtable Log = new System.Collections.Hashtable();

        /// <summary>
        /// Pair of byte offsets to neighbouring headers. A header carries one pair for time order
        /// and one for id order, and only the time pair's next offset is followed.
        /// </summary>
        class linked_node_c
        {
            public linked_node_c()
            {
            }
            public linked_node_c(long prev, long next)
            {
                prev_log_header_ptr = prev;
                next_log_header_ptr = next;
            }
            public long prev_log_header_ptr;
            public long next_log_header_ptr;
        }
        public tgp_log_reader()
        {
            

        }
        /// <summary>
        /// Fields of one header as decoded. convert_flash_to_log reuses a single instance for every
        /// header, so each read overwrites the values of the one before.
        /// </summary>
        class log_header_c
        {
            public byte version;
            public byte enabled_values;
            public long start_epoch_sec;
            public linked_node_c time;
            public linked_node_c id;
            public uint this_log_count;
            public uint interval;
            public uint this_log_head_id;

            public byte this_log_id;
            public byte setting;

        }
        public tgp_log_reader(ul_ir_protokol rx_memmory,
                              System.Collections.Hashtable existing_log)
        {
            try 
            {

                // The caller's table is used, not copied: lists it already holds are extended and
                // new log ids are added to it.
                this.Log = existing_log;

                // Every frame but the last carries a full 56-byte payload; the last carries its
                // size less the 8 header bytes. For three frames with a last size of 40: 2*56 + 32
                // = 144 bytes.
                int allocate_buffer_len = ((rx_memmory.all_frames.Length - 1) * 56);

                allocate_buffer_len += rx_memmory.all_frames[rx_memmory.all_frames.Length - 1].head.size - 8;

                flash_memmory = new byte[allocate_buffer_len];

                for (long i = 0; i < rx_memmory.all_frames.Length; i++)
                {

                    // A frame that never arrived leaves its 56 bytes at zero in the image.
                    if (rx_memmory.all_frames[i] != null)
                    {
                        if (i < rx_memmory.all_frames.Length - 1)
                        {
                            Array.Copy(
                                rx_memmory.all_frames[i].buffer,
                                0,
                                flash_memmory,
                                i * 56,
                                56);
                        }
                        else
                        {
                            Array.Copy(
                                rx_memmory.all_frames[i].buffer,
                                0,
                                flash_memmory,
                                i * 56,
                                rx_memmory.all_frames[rx_memmory.all_frames.Length - 1].head.size-8);
                        }
                    }
                }

            }
            catch (Exception ) 
            {
                System.Diagnostics.Debug.WriteLine("EH");
                // With no image there is nothing to decode: the caller gets the real cause.
                throw;
            }
            // Runs outside the try, so an exception while decoding reaches the caller without the
            // debug line.
            convert_flash_to_log();
        }


        /// <summary>
        /// Walks the header chain. The first header sits at offset 0, because the fresh node's next
        /// offset is 0, and each later one sits at the time-next offset its predecessor held. The
        /// value 0xFFFFFFFF ends the chain.
        /// </summary>
        private void convert_flash_to_log()
        {
            long buffer_ptr = 0;
            HashSet<long> read_headers = new HashSet<long>();
            log_header_c current = new log_header_c();
            current.time = new linked_node_c();
            current.id = new linked_node_c();

            while (current.time.next_log_header_ptr != 0xFFFFFFFF && 
                   buffer_ptr < this.flash_memmory.Length)
            {
                // The offset a reader returns is used only by the loop test above; the next header
                // always comes from the pointer.
                buffer_ptr = current.time.next_log_header_ptr;

                // A pointer beyond the image, or back to a header already read (a zero pointer
                // from a missing frame, say), ends decoding instead of throwing or looping.
                if (buffer_ptr >= this.flash_memmory.Length || !read_headers.Add(buffer_ptr)) return;

                // The first byte picks the layout. Any version other than 1 or 2 ends decoding and
                // keeps what was read so far.
                current.version = flash_memmory[buffer_ptr++];

                if (current.version == 1)
                {
                    buffer_ptr = read_first_version(current, buffer_ptr);
                }
                else if (current.version == 2)
                {
                    buffer_ptr = read_second_version(current, buffer_ptr);
                }
                else
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Layout after the version byte, all little-endian: enable mask, 4-byte start time in
        /// seconds, time prev/next and id prev/next offsets of 4 bytes each, 2-byte count, interval
        /// and head id, then log id and setting bytes. That is 29 bytes, or 30 with the version,
        /// and the samples follow directly.
        /// </summary>
        private long read_first_version(log_header_c current, long addr)
        {
            current.enabled_values = flash_memmory[addr++];

            // Each byte is widened to long before shifting, so a high top byte can't make the
            // 4-byte value negative.
            current.start_epoch_sec = flash_memmory[addr] +
                                      ((long)flash_memmory[addr + 1] << 8) +
                                      ((long)flash_memmory[addr + 2] << 16) +
                                      ((long)flash_memmory[addr + 3] << 24);

            addr += 4;

            long prev_ptr = flash_memmory[addr] +
                           ((long)flash_memmory[addr + 1] << 8) +
                           ((long)flash_memmory[addr + 2] << 16) +
                           ((long)flash_memmory[addr + 3] << 24);
            addr += 4;

            long next_ptr = flash_memmory[addr] +
                           ((long)flash_memmory[addr + 1] << 8) +
                           ((long)flash_memmory[addr + 2] << 16) +
                           ((long)flash_memmory[addr + 3] << 24);


            addr += 4;

            current.time.prev_log_header_ptr = prev_ptr;
            current.time.next_log_header_ptr = next_ptr;

            prev_ptr = flash_memmory[addr] +
                    ((long)flash_memmory[addr + 1] << 8) +
                    ((long)flash_memmory[addr + 2] << 16) +
                    ((long)flash_memmory[addr + 3] << 24);

            addr += 4;

            next_ptr = flash_memmory[addr] +
                    ((long)flash_memmory[addr + 1] << 8) +
                    ((long)flash_memmory[addr + 2] << 16) +
                    ((long)flash_memmory[addr + 3] << 24);

            addr += 4;

            current.id.prev_log_header_ptr = prev_ptr;
            current.id.next_log_header_ptr = next_ptr;

            // 2-byte fields are assembled into uint the same way, low byte first.
            current.this_log_count = flash_memmory[addr] +
                                      (((uint)flash_memmory[addr + 1]) << 8);
            addr += 2;

            current.interval = flash_memmory[addr] +
                                (((uint)flash_memmory[addr + 1]) << 8);
            addr += 2;

            current.this_log_head_id = flash_memmory[addr] +
                                        (((uint)flash_memmory[addr + 1]) << 8);
            addr += 2;

            current.this_log_id = flash_memmory[addr++];
            current.setting = flash_memmory[addr++];

           
            // An existing list for this log id is taken out and extended. Samples from a later
            // header or an earlier transfer with the same id therefore land after those already
            // there.
            List<log_c> LogList = new List<log_c>();

            if (this.Log.ContainsKey(current.this_log_id))
            {
                LogList = (List<log_c>)this.Log[current.this_log_id];
                this.Log.Remove(current.this_log_id);
            }

            // Each sample is a 2-byte status, a 2-byte offset in seconds from the header's start
            // time, then the values. The loop stops early when fewer than 4 bytes remain.
            for (long i = 0; i < current.this_log_count && addr + 4 <= flash_memmory.Length; i++)
            {
                log_c new_log_entry = new log_c();
                new_log_entry.status.set_status(flash_memmory[addr] + (flash_memmory[addr + 1] << 8));
                addr += 2;

                uint sampled_epoc = flash_memmory[addr] + (((uint)flash_memmory[addr + 1]) << 8);

                addr += 2;

                // Example: a start of 86400 and an offset of 3725 give 90125 seconds, which
                // convert_julian_to_datetime turns into 1970-01-02 01:02:05.
                new_log_entry.LogTime = convert_julian_to_datetime(sampled_epoc + (ulong)current.start_epoch_sec);

                // A set bit m in the enable mask means a 4-byte float for value m follows; clear
                // bits take no space. A sample cut off at the end of the image keeps the values
                // read so far.
                for (int m = 0; m < LOG_MAX_VALUES && addr + 4 <= flash_memmory.Length; m++)
                {
                    byte mask = (byte)(1 << m);
                    if ((current.enabled_values & mask) == mask)
                    {
                        // BitConverter reads the float in the host's byte order. With mask 0x05,
                        // values 0 and 2 are filled and the sample takes 4 + 8 = 12 bytes.
                        new_log_entry.logged_val[m] = BitConverter.ToSingle(flash_memmory, (int)addr);
                        addr += 4;
                    }
                }
                LogList.Add(new_log_entry);
               
            }

            if (this.Log.ContainsKey(current.this_log_id))
            {
                ((List<log_c>)this.Log[current.this_log_id]).AddRange(LogList);
            }
            else this.Log.Add(current.this_log_id, LogList);

            // Points just past the last sample read.
            return addr;
        }

        /// <summary>
        /// Same fields as version 1, except that the 2-byte head id comes right after the enable
        /// mask instead of after the interval. The header is again 30 bytes including the version
        /// byte.
        /// </summary>
        private long read_second_version(log_header_c current, long addr)
        {
            current.enabled_values = flash_memmory[addr++];
            current.this_log_head_id = flash_memmory[addr] +
                                        (((uint)flash_memmory[addr + 1]) << 8);
            addr += 2;
           

            current.start_epoch_sec = flash_memmory[addr] +
                                      ((long)flash_memmory[addr + 1] << 8) +
                                      ((long)flash_memmory[addr + 2] << 16) +
                                      ((long)flash_memmory[addr + 3] << 24);

            addr += 4;

            long prev_ptr = flash_memmory[addr] +
                           ((long)flash_memmory[addr + 1] << 8) +
                           ((long)flash_memmory[addr + 2] << 16) +
                           ((long)flash_memmory[addr + 3] << 24);
            addr += 4;

            long next_ptr = flash_memmory[addr] +
                           ((long)flash_memmory[addr + 1] << 8) +
                           ((long)flash_memmory[addr + 2] << 16) +
                           ((long)flash_memmory[addr + 3] << 24);


            addr += 4;

            current.time.prev_log_header_ptr = prev_ptr;
            current.time.next_log_header_ptr = next_ptr;

            prev_ptr = flash_memmory[addr] +
                    ((long)flash_memmory[addr + 1] << 8) +
                    ((long)flash_memmory[addr + 2] << 16) +
                    ((long)flash_memmory[addr + 3] << 24);

            addr += 4;

            next_ptr = flash_memmory[addr] +
                    ((long)flash_memmory[addr + 1] << 8) +
                    ((long)flash_memmory[addr + 2] << 16) +
                    ((long)flash_memmory[addr + 3] << 24);

            addr += 4;

            current.id.prev_log_header_ptr = prev_ptr;
            current.id.next_log_header_ptr = next_ptr;

            current.this_log_count = flash_memmory[addr] +
                                      (((uint)flash_memmory[addr + 1]) << 8);
            addr += 2;

            current.interval = flash_memmory[addr] +
                                (((uint)flash_memmory[addr + 1]) << 8);
            addr += 2;

            current.this_log_id = flash_memmory[addr++];
            current.setting = flash_memmory[addr++];

           
            List<log_c> LogList = new List<log_c>();
            
            if (this.Log.ContainsKey(current.this_log_id))
            {
                LogList = (List<log_c>)this.Log[current.this_log_id];
                this.Log.Remove(current.this_log_id);
            }

            // Samples have the version 1 shape: status, 2-byte time offset, then 4 bytes per value
            // read.
            for (long i = 0; i < current.this_log_count && addr + 4 <= flash_memmory.Length; i++)
            {
                log_c new_log_entry = new log_c();
                new_log_entry.status.set_status(flash_memmory[addr] + (flash_memmory[addr + 1] << 8));
                addr += 2;

                uint sampled_epoc = flash_memmory[addr] + (((uint)flash_memmory[addr + 1]) << 8);

                addr += 2;

                new_log_entry.LogTime = convert_julian_to_datetime(sampled_epoc + (ulong)current.start_epoch_sec);

                for (int m = 0; m < LOG_MAX_VALUES && addr < flash_memmory.Length; m++)
                {
                    byte mask = (byte)(1 << m);
                    if ((current.enabled_values & mask) == 0)
                    {
                        if (flash_memmory.Length - addr < 4)
                        {
                            // We run out of memory here! stop reading values.
                            break;
                        }
                        // A failed read is logged and its 4 bytes are still skipped, so the values
                        // after it stay aligned.
                        try
                        {
                            new_log_entry.logged_val[m] = BitConverter.ToSingle(flash_memmory, (int)addr);
                        }
                        catch (Exception e)
                        {
                            Debug.WriteLine("WHAT: " + e.Message.ToString());
                        }
                        addr += 4;
                    }
                }
                LogList.Add(new_log_entry);
               
            }

            if (this.Log.ContainsKey(current.this_log_id))
            {
                ((List<log_c>)this.Log[current.this_log_id]).AddRange(LogList);
            }
            else this.Log.Add(current.this_log_id, LogList);

            return addr;
        }
        /// <summary>
        /// Returns false when an existing entry has the same time of day (the date is ignored) and
        /// equal values by SequenceEqual; otherwise it returns true, including for an empty list.
        /// </summary>
        private bool should_we_add_this_log(List<log_c> existing_log, log_c new_log_list)
        {
            for (int i = 0; i < existing_log.Count; i++)
            {
                if (new_log_list.LogTime.TimeOfDay.TotalSeconds == existing_log[i].LogTime.TimeOfDay.TotalSeconds
                    && (existing_log[i].logged_val).SequenceEqual(new_log_list.logged_val))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Splits the seconds into time of day and a day count, then turns the day count into a
        /// calendar date with integer arithmetic. For 3725 seconds into a day: sec is 5, min holds
        /// 120 and then 2, and hour is 1.
        /// </summary>
        private DateTime convert_julian_to_datetime(ulong unix_julian)
        {
            ulong TmpVal = unix_julian % 86400;
            unix_julian -= TmpVal;
            int sec = (int)(TmpVal % 60);
            TmpVal -= (ulong)sec;
            int min = (int)((TmpVal % 3600) ) ;
            TmpVal -= (ulong)min;
            int hour = (int)(TmpVal / 3600);
            min /= 60;
            

            // Adding 2440588 turns day 0 into the day number the steps below expect. Traced, day 0
            // gives a 2472632, b 67, c 25508, d 69, e 306 and m 10, hence day 1, month 1, year
            // 1970.
            unix_julian /= 86400;
            unix_julian += 2440588; 

            ulong a = unix_julian + 32044;
	        ulong b = (4 * a + 3) / 146097;
            ulong c = a - 146097 * b / 4;
            ulong d = (4 * c + 3) / 1461;
            ulong e = c - 1461 * d / 4;
            // m counts months from March, so values 10 and 11 are January and February of the next
            // year, which m / 10 adds to the year.
            ulong m = (5 * e + 2 ) / 153;
            int _day = (int)(e - (153 * m + 2) / 5 + 1);
            int _month = (int)((m < 10) ? (m + 3) : (m - 9));
            int _year = (int)(100 * b + d - 4800 + m / 10);

            // The result is stamped as local time; no time-zone shift is applied to the seconds.
            DateTime timestamp = new DateTime(_year, _month, _day, hour, min, sec,DateTimeKind.Local);
            return timestamp;
        }
    }
}
