/*
 * Decodes an older flash layout into per-sensor arrays of readings. The flash is read as 512-byte
 * pages, each starting with 8 header bytes that are skipped, followed by 12-byte records: a 4-byte
 * time, oxygen saturation, mg/L and temperature as 16-bit little-endian values, then a sensor ID
 * byte and a status byte. MakeLogUnderstanderble fills a scratch array in flash order and stops at
 * an all-ones or zero time. GetIds then counts records per sensor and fills ID. Finally, each
 * record is copied into PolarisData under the column its sensor holds in ID, keeping flash order
 * within each sensor.
 */
using System;
using System.Collections;

namespace old_USB_link
{
    // made to be send in one line in event
    struct LogStruct
    {
        // constructor
        public LogStruct(DateTime Time, float PrcSat, float Temp, float MgL, byte LogID, byte Status)
        {
            // Fields hold values already scaled by MakeLogUnderstanderble.
            time = Time;
            prcSat = PrcSat;
            temp = Temp;
            mgL = MgL;
            logID = LogID;
            status = Status;
        }

        // parameters 
        private DateTime time;
        private float prcSat;
        private float temp;
        private float mgL;
        private byte logID;
        private byte status;

        // properies
        public DateTime Time
        {
            get { return time; }
            set { time = value; }
        }
        public float PrcSat
        {
            get { return prcSat; }
            set { prcSat = value; }
        }
        public float Temp
        {
            get { return temp; }
            set { temp = value; }
        }
        public float MgL
        {
            get { return mgL; }
            set { mgL = value; }
        }
        public byte LogID
        {
            get { return logID; }
            set { logID = value; }
        }
        public byte Status
        {
            get { return status; }
            set { status = value; }
        }
    }

    class Polaris_Flash_Reader
    {
        /// <summary>
        /// Filled by GetIds: row 0 holds sensor IDs in first-seen order, and row 1 holds the
        /// per-sensor count, later reused as a fill cursor. The column index is also the index into
        /// PolarisData.
        /// </summary>
        public long[,] ID;
        /// <summary>
        /// The year that decoded times count from, which the code treats as a leap year when
        /// divisible by 4. Changing it shifts every decoded date.
        /// </summary>
        public int BaseYear = 2016;

        private byte[] memmory = null;
        public int memmorySize = 0;
        public LogStruct[][] PolarisData = null;
        private Hashtable ToDaysLog = new Hashtable();
        /// <summary>
        /// Index of the scratch record being filled. After decoding it becomes the index of the
        /// last complete record, or -1 when there is none.
        /// </summary>
        private int PolarisDataPtr = 0;
         /// <summary>
         /// Non-zero values shift the page boundaries by that many records, using (pos + 8 + offset
         /// * 12) % 512.
         /// </summary>
         private byte HeaderOffset = 0;

        public string[] units_in_log = { "%Sat", "deg", "mg/L"};

        public Polaris_Flash_Reader()
        { }
        // the header offset is used for older firmware version. see data sheet on flash
        public Polaris_Flash_Reader(byte[] Flash, byte headeroffset)
        {
            HeaderOffset = headeroffset;
            memmory = Flash;

            // check for size of the Flash, 
            memmorySize = ( Flash.Length - ((Flash.Length / 512) * 8) ) / 12 + 50; // y = teoretisk max 
        }
        ~Polaris_Flash_Reader()
        {
            PolarisData = null;
            memmory = null;
            ToDaysLog.Clear();
            ToDaysLog = null;
            ID = null;
        }
        public void MakeLogUnderstanderble()
        {
            // puts the flash bytes into the log
            int memmoryPtr;
            int LogPtr;
            memmoryPtr = 0;
            int days, years;
            int setLeapYear, monthPtr;
            byte SearchID;

            LogStruct[] tempPolarisLog = new LogStruct[memmorySize];
            bool FlashEnd = false;

            // Stops either at an end-of-data time or when fewer than ten bytes remain.
            while ((memmoryPtr + 9 < memmory.Length) && (!FlashEnd))
            {
                // checks for the headerbyte 
                if (HeaderOffset == 0)
                    LogPtr = memmoryPtr % 512;
                else
                    LogPtr = ((memmoryPtr + 8 + HeaderOffset * 12) % 512);

                // Position 0 of a page is the 8-byte page header, which holds no record fields.
                if (LogPtr == 0)
                {
                    memmoryPtr += 8;
                }
                else
                {
                    // sort out the current position
                    LogPtr = (LogPtr - 8) % 12;
                    // covernt back to a bigger list

                    int TempInt = 0;

                    // The cases are byte offsets within a 12-byte record, and each case advances
                    // the pointer to the start of the next field. With 8 + 42 * 12 = 512, a page
                    // holds 42 records.
                    switch (LogPtr)
                    {
                        case 0:      // time and date
                            ulong UnixTime = 0;
                            UnixTime = (ulong)memmory[memmoryPtr + 3] << 24;
                            UnixTime += (ulong)memmory[memmoryPtr + 2] << 16;
                            UnixTime += (ulong)memmory[memmoryPtr + 1] << 8;
                            UnixTime += memmory[memmoryPtr];

                            // wrong date (end of flash)
                            if (UnixTime == 0xffffffff || UnixTime == 0)
                            {
                                // The half-built record is not counted, because PolarisDataPtr
                                // only moves at a status byte.
                                FlashEnd = true;
                                tempPolarisLog[PolarisDataPtr].Time = new DateTime(0,DateTimeKind.Local);
                                break;
                            }

                            // convert unixtime to date
                            ulong rest = UnixTime % 86400;
                            int jul = (int)UnixTime / 86400;
                            // The time is seconds from January 1 of BaseYear. Whole years are
                            // estimated with a 365.25-day year.
                            years = (int)(jul / 365.25);
                                                            // dont go back into 1969
                            years = (years < 0) ? 0 : years;

                            // Example: a count of 40 days plus 3661 s in 2016 gives jul = 40,
                            // years 0 and leap 1, then jul 41. That makes February 10 at 01:01:01.
                            setLeapYear = ((years + BaseYear) % 4) != 0 ? 0 : 1;
                            // Day of the year from 1: a leap year starts whole 365.25 years in, the
                            // three after it a day later, so the leap year's count gets the day.
                            jul -= (int)(years * 365.25) - setLeapYear;


                            // isoler day and month; March to July and August to December each run
                            // 31, 30, 31, 30, 31 days, two months to 61 days
                            if (jul < 60 + setLeapYear)
                            {
                                // Days 1 to 31 are January; anything later in this branch is
                                // February.
                                monthPtr = (jul > 31) ? 2 : 1;
                                jul = (jul > 31) ? jul - 31 : jul;
                            }
                            else if (jul < 213 + setLeapYear)
                            {
                                // Example: leap day 61 gives month 3 and jul 61 - (60 + 1 - 1) =
                                // 1, which is March 1.
                                monthPtr = ((jul - (60 + setLeapYear)) * 2 / 61) + 3;
                                jul -= (monthPtr - 1) * 30 + monthPtr / 2 - (2 - setLeapYear);
                            }
                            else
                            {
                                // Example: non-leap day 213 gives month 8 and jul 1, which is
                                // August 1.
                                monthPtr = ((jul - 213 - setLeapYear) * 2 / 61) + 7 + 1;
                                jul -= 212 + setLeapYear;
                                jul -= (monthPtr - 8) * 30 + (monthPtr - 7) / 2;
                            }
                            days = jul;

                            // isoler hours, min, sec
                            // dummy check for date
                            try
                            {
                                // A combination DateTime rejects leaves Time at its default, but
                                // the record is still kept.
                                tempPolarisLog[PolarisDataPtr].Time = new DateTime(BaseYear + years, monthPtr, days, (int)(rest / 3600), (int)(rest % 3600) / 60, (int)(rest % 60));
                            }
                            catch
                            {
                            }
                            memmoryPtr += 4;
                            break;
                        case 4:    // % sat save 0-100, %
                            TempInt = memmory[memmoryPtr + 1] << 8;
                            TempInt += memmory[memmoryPtr];
                            // Stored in tenths, so 955 becomes 95.5.
                            tempPolarisLog[PolarisDataPtr].PrcSat = (float)TempInt / 10;
                            memmoryPtr += 2;
                            break;
                        case 6:        // mg/l
                            TempInt = memmory[memmoryPtr + 1] << 8;
                            TempInt += memmory[memmoryPtr];
                            // Stored in hundredths, so 812 becomes 8.12.
                            tempPolarisLog[PolarisDataPtr].MgL = (float)TempInt / 100;
                            memmoryPtr += 2;
                            break;
                        case 8:       // temp
                            TempInt = memmory[memmoryPtr + 1] << 8;
                            TempInt += memmory[memmoryPtr];
                            tempPolarisLog[PolarisDataPtr].Temp = (float)TempInt / 100;
                            memmoryPtr += 2;
                            break;
                        case 10:      // sensor ID
                            tempPolarisLog[PolarisDataPtr].LogID = memmory[memmoryPtr];
                            memmoryPtr++;
                            break;
                        case 11:       // log status
                            tempPolarisLog[PolarisDataPtr].Status = memmory[memmoryPtr];
                            memmoryPtr++;
                            // A record counts as complete only once its status byte is read.
                            PolarisDataPtr++;
                            break;
                        case 5:
                            break;
                        case 7:
                            break;
                        case 9:
                            break;
                    }
                }
            }
            // memmorySize now holds the number of complete records, not the capacity estimate.
            memmorySize = PolarisDataPtr; // it is been ++, when not added
            // Makes PolarisDataPtr the last valid index, which GetIds relies on.
            PolarisDataPtr--;
            
            ///////////////////////////////////////////////////////////////
            // recompile date to sensor def
            long[] amountLogs = GetIds(tempPolarisLog);

            // copys the templog into real log 
            // initializes PolarisData for the respectiv amounts of logs
            PolarisData = new LogStruct[ID.GetLength(1)][];
            for (int w = 0; w < ID.GetLength(1); w++)
            {
                // Each sensor's array is sized exactly to its record count from GetIds.
                PolarisData[w] = new LogStruct[amountLogs[w]];
            }


            // transfers data into PolarisData
            for (int Lptr = 0; Lptr < memmorySize; Lptr++)
            {
                // SearchID is a byte, so it is found by linear search over the ID columns.
                SearchID = 0;

                // finds the indexer for the sensor
                while ((tempPolarisLog[Lptr].LogID != ID[0, SearchID]) && (SearchID < ID.Length))
                {
                    SearchID++;
                }

                // puts the data in the right place
                if (ID[1, SearchID] < amountLogs[SearchID])
                {
                    // ID row 1 was reset to 0 by GetIds, so it places each sensor's records in
                    // flash order.
                    PolarisData[SearchID][ID[1, SearchID]] = tempPolarisLog[Lptr];
                    ID[1, SearchID] += 1;
                }
            }
            // end of fixing
        }

        /// <summary>
        /// Returns per-sensor record counts in ID column order and leaves row 1 of ID zeroed for
        /// use as a cursor. Example: sensors 5, 7, 5 give ID row 0 {5, 7} and counts {2, 1}.
        /// </summary>
        private long[] GetIds(LogStruct[] Log)
        {
            // An erased flash holds no record, and so no sensor.
            if (PolarisDataPtr < 0)
            {
                // With no records, both PolarisData and the counts come back empty.
                ID = new long[2, 0];
                return new long[0];
            }
            // Record 0 seeds the first column, so the loop below starts at 1.
            ID = new long[2,1];
            ID[0, 0] = Log[0].LogID;
            ID[1, 0] = 1;
            byte SearchID = 1;
            bool FoundSensor = false;
            long[] count;
            int Lptr;
            int SearchPtr;
            long[,] TempID;
            int CopyPtr;

            for (Lptr = 1; Lptr <= PolarisDataPtr; Lptr++)
            {
                FoundSensor = false;
                // runs trough buffer
                for (SearchPtr = 0; SearchPtr < SearchID && (!FoundSensor); SearchPtr++)
                {
                    // checks for match
                    if (Log[Lptr].LogID == ID[0, SearchPtr])
                    {
                        FoundSensor = true;
                        ID[1, SearchPtr] += 1;
                    }
                }
                if (!FoundSensor)
                {
                    // add to buffer
                    TempID = ID;
                    // A new sensor grows ID by one column, copying both rows across.
                    ID = new long[2, ID.GetLength(1) + 1];
                    for (CopyPtr = 0; CopyPtr < TempID.GetLength(1); CopyPtr++)
                    {
                        ID[0, CopyPtr] = TempID[0, CopyPtr];
                        ID[1, CopyPtr] = TempID[1, CopyPtr];
                    }
                    ID[0, SearchID] = Log[Lptr].LogID;
                    ID[1, SearchID] = 1;
                    SearchID++;
                }

            }

            // transfers the sensor count out
            count = new long[ID.GetLength(1)];
            // SearchID equals the number of columns, so every count is moved out.
            for (int w = 0; w < SearchID; w++)
            {
                count[w] = ID[1, w];
                ID[1, w] = 0;
            }

            return count;
        }
    }
}
