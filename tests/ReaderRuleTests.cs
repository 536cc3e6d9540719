/*
 * Feeds byte images built by hand to the decoders and checks their rules. These cover the
 * active-low status flags of log_c and the header versions and sample layout that tgp_log_reader
 * turns into a log per ID. They also cover the 12-byte records and 512-byte pages that
 * Polaris_Flash_Reader reads, and the checksum ul_ir_protokol checks on a frame. Cut-off images, a
 * header link pointing back, an unknown version and erased flash show where each reader stops.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using old_USB_link;
using Xunit;

namespace USB_link.Tests
{
    public class ReaderRuleTests
    {
        [Fact]
        public void StatusFlagsAreActiveLowBothWays()
        {
            // A flag is on when its bit is cleared, so 0xFFFF turns none of them on.
            log_c.status_c status = new log_c.status_c(0xFFFF);
            Assert.False(status.breaked || status.last_value || status.errors || status.warnings);

            // 0xFFF5 clears bits 1 and 3, which turn on last_value and warnings. So breaked sits
            // in bit 0, last_value in bit 1, errors in bit 2 and warnings in bit 3, and the bits
            // from 5 up come back in ignored.
            status.set_status(0xFFF5);
            Assert.Equal(new[] { false, true, false, true }, new[] { status.breaked, status.last_value, status.errors, status.warnings });
            Assert.Equal(0xFFE0, status.ignored);

            // Setting breaked and errors clears bits 0 and 2, giving 0xFFFA, written as 65530.
            status = new log_c.status_c { breaked = true, errors = true };
            Assert.Equal("65530", status.ToString());
        }

        /// <summary>
        /// Appends value low byte first over the given number of bytes, so 7 over 2 bytes gives 07
        /// 00.
        /// </summary>
        private static void Put(List<byte> image, long value, int bytes)
        {
            for (int i = 0; i < bytes; i++) image.Add((byte)(value >> (8 * i)));
        }

        /// <summary>
        /// Sets flash_memmory, runs the private convert_flash_to_log, then copies the reader's log
        /// into a dictionary keyed by ID.
        /// </summary>
        private static Dictionary<byte, List<log_c>> Decode(List<byte> image)
        {
            tgp_log_reader reader = new tgp_log_reader();
            reader.flash_memmory = image.ToArray();
            Ui.Call(reader, "convert_flash_to_log");
            return reader.Log.Keys.Cast<byte>().ToDictionary(k => k, k => (List<log_c>)reader.Log[k]);
        }

        /// <summary>
        /// Header start times are Unix seconds, and a sample's time is this start plus its offset.
        /// </summary>
        private static readonly long Start = new DateTimeOffset(2026, 5, 4, 8, 0, 0, TimeSpan.Zero).ToUnixTimeSeconds();

        [Fact]
        public void VersionTwoHeadersStoreTheValuesOfClearedMaskBitsAndKeepACutOffRecord()
        {
            // A version 2 header holds version, mask, head id, start, time links, id links, count,
            // interval, log id and setting, in that order. All-FF links mean there is no other
            // header.
            List<byte> image = new List<byte> { 2, 0xFA };         // values 0 and 2 (bits clear)
            Put(image, 7, 2);                                       // head id
            Put(image, Start, 4);
            Put(image, 0xFFFFFFFF, 4); Put(image, 0xFFFFFFFF, 4);   // time prev, next
            Put(image, 0xFFFFFFFF, 4); Put(image, 0xFFFFFFFF, 4);   // id prev, next
            Put(image, 2, 2); Put(image, 60, 2);                    // count, interval
            image.Add(9); image.Add(0);                             // log id, setting
            // A sample is a 2-byte status and 2-byte seconds from the start, then one float per
            // stored value. Here that is 96.5 for value 0 and 101.25 for value 2.
            Put(image, 0xFFFF, 2); Put(image, 0, 2);
            image.AddRange(BitConverter.GetBytes(96.5f)); image.AddRange(BitConverter.GetBytes(101.25f));
            // Status 0xFFFD clears bit 1, the last-value flag, and offset 60 puts the sample at
            // 08:01. Its second float is cut to two bytes.
            Put(image, 0xFFFD, 2); Put(image, 60, 2);
            image.AddRange(BitConverter.GetBytes(95.5f)); image.AddRange(new byte[] { 1, 2 });

            List<log_c> log = Decode(image)[9];
            Assert.Equal(new[] { new DateTime(2026, 5, 4, 8, 0, 0), new DateTime(2026, 5, 4, 8, 1, 0) }, log.Select(r => r.LogTime));
            // Value 1 is not in the mask, so its slot stays 0 between the two stored values.
            Assert.Equal(new[] { 96.5, 0, 101.25 }, log[0].logged_val.Take(3));
            // The cut-off sample keeps its first value, and the missing one reads as 0.
            Assert.Equal(new[] { 95.5, 0, 0 }, log[1].logged_val.Take(3));
            Assert.True(log[1].status.last_value);
        }

        /// <summary>
        /// Version 1 has no head id, and a 2-byte zero follows count and interval before log id 3
        /// and setting. Here mask 0x01 gives one float per sample and 0x03 two.
        /// </summary>
        private static List<byte> VersionOneHeader(byte mask, int count, long next)
        {
            List<byte> image = new List<byte> { 1, mask };
            Put(image, Start, 4);
            Put(image, 0xFFFFFFFF, 4); Put(image, next, 4);         // time prev, next
            Put(image, 0xFFFFFFFF, 4); Put(image, 0xFFFFFFFF, 4);   // id prev, next
            Put(image, count, 2); Put(image, 60, 2); Put(image, 0, 2);
            image.Add(3); image.Add(0);                             // log id, setting
            return image;
        }

        [Fact]
        public void AHeaderPointingBackEndsTheLog()
        {
            // A next link of 0 leads back to this header at offset 0.
            List<byte> image = VersionOneHeader(0x01, 1, 0);        // next: the header itself
            Put(image, 0xFFFF, 2); Put(image, 0, 2);
            image.AddRange(BitConverter.GetBytes(96.5f));
            image.AddRange(new byte[56]);                           // a missing frame's zeros

            // Decoding runs on a task with a bounded wait, so a decoder that keeps following the
            // link fails the test instead of hanging it.
            System.Threading.Tasks.Task<Dictionary<byte, List<log_c>>> decoding = System.Threading.Tasks.Task.Run(() => Decode(image));
            Assert.True(decoding.Wait(5000), "the decoder walks the chain forever");
            // Only the one counted sample is read, and the zeros after it add no readings.
            Assert.Equal(new[] { 96.5 }, decoding.Result[3].Select(r => r.logged_val[0]));
        }

        [Fact]
        public void AnImageCutOffInASampleKeepsTheSamplesBeforeIt()
        {
            // Count is 3, but the image holds one whole sample and a second whose second float is
            // cut to two bytes.
            List<byte> image = VersionOneHeader(0x03, 3, 0xFFFFFFFF);
            Put(image, 0xFFFF, 2); Put(image, 0, 2);
            image.AddRange(BitConverter.GetBytes(96.5f)); image.AddRange(BitConverter.GetBytes(14.25f));
            Put(image, 0xFFFF, 2); Put(image, 60, 2);
            image.AddRange(BitConverter.GetBytes(95.5f)); image.AddRange(new byte[] { 1, 2 });
            List<log_c> log = Decode(image)[3];
            Assert.Equal(new[] { 96.5, 95.5 }, log.Select(r => r.logged_val[0]));
            Assert.Equal(new[] { 14.25, 0 }, log.Select(r => r.logged_val[1]));

            image = new List<byte> { 2, 0xFE };                     // version 2, value 0
            Put(image, 7, 2); Put(image, Start, 4);
            Put(image, 0xFFFFFFFF, 4); Put(image, 0xFFFFFFFF, 4); Put(image, 0xFFFFFFFF, 4); Put(image, 0xFFFFFFFF, 4);
            Put(image, 2, 2); Put(image, 60, 2); image.Add(9); image.Add(0);
            Put(image, 0xFFFF, 2); Put(image, 0, 2); image.AddRange(BitConverter.GetBytes(96.5f));
            Put(image, 0xFFFF, 2);                                  // the second sample ends in its time
            // A sample cut inside its time offset is dropped, unlike the one cut inside its values
            // above.
            Assert.Equal(new[] { 96.5 }, Decode(image)[9].Select(r => r.logged_val[0]));
        }

        [Fact]
        public void ReceivedFramesThatMakeNoImageReportWhy()
        {
            // With an empty frame array the tgp_log_reader constructor throws
            // IndexOutOfRangeException.
            ul_ir_protokol link = new ul_ir_protokol(Ui.NoPort);
            link.all_frames = new ul_ir_protokol.header_c[0];
            Assert.Throws<IndexOutOfRangeException>(() => new tgp_log_reader(link, new System.Collections.Hashtable()));
        }

        [Fact]
        public void AnUnknownHeaderVersionEndsTheLog()
        {
            // Version 3 is neither layout, so no ID is logged.
            Assert.Empty(Decode(new List<byte> { 3, 0x01, 0, 0, 0, 0, 0xFF, 0xFF, 0xFF, 0xFF }));
        }

        /// <summary>
        /// Writes one 12-byte record: 4-byte seconds, %Sat in tenths, mg/L and temperature in
        /// hundredths, the ID and a 0xFF byte. An 8-byte page header comes first whenever the
        /// length is a multiple of 512, including 0. Since 8 + 42 × 12 = 512, each page holds 42
        /// records.
        /// </summary>
        private static void Record(List<byte> image, int seconds, int sat, int mgl, int temp, byte id)
        {
            if (image.Count % 512 == 0) Put(image, 0x5A5A5A5A5A5A5A5A, 8);   // page header
            Put(image, seconds, 4); Put(image, sat, 2); Put(image, mgl, 2); Put(image, temp, 2);
            image.Add(id); image.Add(0xFF);
        }

        /// <summary>
        /// Reads the image from offset 0 and returns the column whose entry in ID row 0 matches.
        /// Single fails if the ID is in no column or in several.
        /// </summary>
        private static LogStruct[] ReadFlash(List<byte> image, int id)
        {
            Polaris_Flash_Reader reader = new Polaris_Flash_Reader(image.ToArray(), 0);
            reader.MakeLogUnderstanderble();
            int column = Enumerable.Range(0, reader.ID.GetLength(1)).Single(i => reader.ID[0, i] == id);
            return reader.PolarisData[column];
        }

        // Seconds since 1 January 2016 of 4 May 2026 08:00.
        private static readonly int May4 = (int)(new DateTime(2026, 5, 4, 8, 0, 0) - new DateTime(2016, 1, 1)).TotalSeconds;

        [Fact]
        public void FlashPagesSkipTheirHeadersAndAnErasedTimeEndsTheLog()
        {
            List<byte> image = new List<byte>();
            // 45 records alternate ID4 (even i) and ID5 (odd i), giving 23 and 22. Records 0 to 41
            // fill page one and 42 to 44 go on page two.
            for (int i = 0; i < 45; i++)
                Record(image, May4 + 60 * i, 900 + i, 850, 1425, (byte)(i % 2 == 0 ? 4 : 5));
            // The erased time ends the log, so the valid record after it is not read, and the rest
            // of the page is filled with 0xFF.
            Record(image, unchecked((int)0xFFFFFFFF), 0, 0, 0, 4);
            Record(image, May4, 1, 1, 1, 4);
            while (image.Count % 512 != 0) image.Add(0xFF);

            LogStruct[] id4 = ReadFlash(image, 4);
            Assert.Equal(23, id4.Length);
            Assert.Equal(new DateTime(2026, 5, 4, 8, 44, 0), id4[22].Time);   // the 45th record, on the second page
            // Record 44 has %Sat 944 giving 94.4, mg/L 850 giving 8.5 and temperature 1425 giving
            // 14.25.
            Assert.Equal(94.4f, id4[22].PrcSat);
            Assert.Equal(8.5f, id4[22].MgL);
            Assert.Equal(14.25f, id4[22].Temp);
            Assert.Equal(22, ReadFlash(image, 5).Length);
        }

        [Fact]
        public void FlashTimesFallOnTheirCalendarDays()
        {
            // The days include a leap day, the day after it, and month and year ends, so a wrong
            // count of days per month or year shows up as a shifted date.
            DateTime[] days =
            {
                new DateTime(2024, 1, 1, 9, 0, 0), new DateTime(2024, 2, 29, 9, 0, 0), new DateTime(2024, 3, 1, 9, 0, 0),
                new DateTime(2026, 2, 28, 9, 0, 0), new DateTime(2026, 3, 31, 9, 0, 0), new DateTime(2026, 7, 31, 9, 0, 0),
                new DateTime(2026, 12, 1, 9, 0, 0), new DateTime(2026, 12, 31, 9, 0, 0),
            };
            List<byte> image = new List<byte>();
            foreach (DateTime day in days)
                Record(image, (int)(day - new DateTime(2016, 1, 1)).TotalSeconds, 900, 850, 1425, 4);
            Record(image, unchecked((int)0xFFFFFFFF), 0, 0, 0, 4);
            Assert.Equal(days, ReadFlash(image, 4).Select(r => r.Time));
        }

        [Fact]
        public void AnErasedFlashHoldsNoSensor()
        {
            List<byte> image = new List<byte>();
            // A single erased record with ID 0xFF, for which no ID column is made.
            Record(image, unchecked((int)0xFFFFFFFF), 0, 0, 0, 0xFF);
            Polaris_Flash_Reader reader = new Polaris_Flash_Reader(image.ToArray(), 0);
            reader.MakeLogUnderstanderble();
            Assert.Equal(0, reader.ID.GetLength(1));
            Assert.Empty(reader.PolarisData);
        }

        [Fact]
        public void TheFrameCheckSumAcceptsAGoodFrameAndRefusesADamagedOne()
        {
            byte[] frame = new byte[64];
            frame[2] = 64;
            for (int i = 4; i < 64; i++) frame[i] = (byte)(i * 7);
            // Bytes 2 to 63 are summed: a starts at 1, and b adds each new a, both modulo 251. The
            // results go in bytes 0 and 1, outside the summed range.
            uint a = 1, b = 0;
            for (int i = 2; i < 64; i++) { a = (a + frame[i]) % 251; b = (a + b) % 251; }
            frame[0] = (byte)a;
            frame[1] = (byte)b;
            ul_ir_protokol link = new ul_ir_protokol(Ui.NoPort);

            // CheckCRC gets the stored sum as (a << 8) + b, along with start index 2 and count 62.
            Assert.True((bool)Ui.Call(link, "CheckCRC", (frame[0] << 8) + frame[1], 2, 62, frame));
            // Flipping one bit of byte 40 changes a and b, so the same stored sum is refused.
            frame[40] ^= 0x10;
            Assert.False((bool)Ui.Call(link, "CheckCRC", (frame[0] << 8) + frame[1], 2, 62, frame));
        }
    }
}
