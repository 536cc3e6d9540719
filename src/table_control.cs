using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using ZedGraph;

namespace USB_link
{
    /// <summary>
    /// Building an instance fills the grid passed in. The instance then disposes itself at the end
    /// of the constructor.
    /// </summary>
    class table_control : main_window
    {
        private const byte LOG_MAX_VALUES = 8;
        public String[] logged_unit;
        private DataGridView Table = new DataGridView();

        public table_control(DataGridView DisplayedTable, String[] units, Hashtable data, bool orderBy)
        {
            logged_unit = new String[units.Length];
            Table = new DataGridView();

            // A copy, so later changes to the caller's array do not change the column layout.
            Array.Copy(units, logged_unit, units.Length); // Units taken from the different loggers - nL, ppm etc (from the channel menu).
            // All column and row changes go to the caller's grid.
            Table = DisplayedTable;   // Data table received from Polaris - 

            AliasReadFile();
            AddData(data, orderBy);

            this.Dispose();
        }
        #region Methods

        /// <summary>
        /// 
        /// </summary>
        /// <param name="col_name_to_find">alias</param>
        /// <returns></returns>
        private int find_col(string col_name_to_find)
        {
            // Gives the column index, or -1 when no column has that name or the lookup throws.
            int retValue = 0;

            try
            {

                if (Table.Columns[col_name_to_find] != null)
                {
                    retValue = Table.Columns[col_name_to_find].Index;
                }
                else
                {
                    retValue = -1;
                }

            }
            catch (Exception ex)
            {
                Debug.WriteLine("Find_col2: " + ex.Message.ToString() + "\n");
                retValue = -1;
            }


            return retValue;
        }

        /// <summary>
        /// Make id visisble based on name string
        /// </summary>
        /// <param name="Id"></param>
        public void ShowId(int Id)
        {
            string Alias = "ID " + Id.ToString() + " Log Date";
            int col = find_col(Alias);

            // Only the logger's Log Date column is shown; its unit columns keep their visibility.
            if (col >= 0)
            {
                Table.Columns[col].Visible = true;
            }
        }

        /// <summary>
        /// hide based on name
        /// </summary>
        /// <param name="columnname"></param>
        public void HideName(string columnname)
        {
            int col = find_col(columnname);

            if (col >= 0)
            {
                Table.Columns[col].Visible = false;
            }
        }

        /// <summary>
        /// hide based on col nr (index in grid)
        /// </summary>
        /// <param name="colnr"></param>
        public void HideIndex(int colnr)
        {
            // Negative indexes are ignored. An index at or past the column count throws
            // ArgumentOutOfRangeException.
            if (colnr >= 0)
            {
                Table.Columns[colnr].Visible = false;
            }
        }

        /// <summary>
        ///  Show based on col nr (index in grid)
        /// </summary>
        /// <param name="colnr"></param>
        public void ShowIndex(int colnr)
        {
            if (colnr >= 0)
            {
                Table.Columns[colnr].Visible = true;
            }
        }

        /// <summary>
        /// make id invisisble based on name string
        /// </summary>
        /// <param name="Id"></param>
        public void HideId(int Id)
        {
            string Alias = "ID " + Id.ToString() + " Log Date";
            int col = find_col(Alias);

            if (col >= 0)
            {
                Table.Columns[col].Visible = false;
            }
        }

        /// <summary>
        /// Performs sorting of the table logged values in acending order.
        /// First call to this method will sort the values from SOTR Algirothm, 
        /// and then IsArraySorted method.
        /// </summary>
        /// <param name="myArray"></param>
        /// <returns></returns>
        private byte[] SortArrayAssending(byte[] myArray)
        {
            // Array.Sort sorts in place, so the check passes on the first round. loopCount caps
            // the loop at 12 rounds. The same array instance is returned.
            int loopCount = 0;
            while (true)
            {
                Array.Sort(myArray);
                if (IsArraySorted(myArray)) break;
                if (loopCount > 10) break;
                loopCount++;
            }

            return myArray;
        }

        /// <summary>
        /// Performs sorting of the table logged values in deacending order
        /// </summary>
        /// <param name="myArray"></param>
        /// <returns></returns>
        private byte[] SortArrayDeAssending(byte[] myArray)
        {
            int loopCount = 0;
            while (true)
            {
                Array.Sort(myArray);
                if (IsArraySorted(myArray))
                {
                    // Ascending order reversed gives descending, e.g. {3,1,2} becomes {1,2,3},
                    // then {3,2,1}.
                    Array.Reverse(myArray);
                    if (IsArrayReverseSorted(myArray)) break;
                }
                if (loopCount > 10) break;
                loopCount++;
            }

            return myArray;
        }

        /// <summary>
        /// Checks whether the array is sorted in ascending order
        /// </summary>
        /// <param name="a"></param>
        /// <returns></returns>
        private Boolean IsArraySorted(byte[] a)
        {
            int i = a.Length - 1;
            if (i < 1) return true;
 
            // Walks from the end. The left operand of >= is read before y is reassigned, so each
            // element is compared with the one before it. E.g. {1,2,3}: 3>=2, 2>=1, i reaches -1,
            // true.
            for (int y = a[i--]; i >= 0 && y >= (y = a[i]); --i) ;
            return i < 0;
        }

        /// <summary>
        /// Checks whether the array is sorted in deacending order
        /// </summary>
        /// <param name="arrayData"></param>
        /// <returns></returns>
        private Boolean IsArrayReverseSorted(byte[] arrayData)
        {
            int n = arrayData.Length - 1;
            if (n < 1) return true;

            for (int i = 0; i < n; i++)
                if (arrayData[i] < arrayData[i + 1]) return false;

            return true;
        }


        /// <summary>
        /// Adds Hastable container with the Arrivied Data the loggers are recoriding to 
        /// DataGridview win Forms Configuartion Editor. This method performs the 
        /// dynamic line up of data apperance in the dataGridview column container.
        /// </summary>
        /// <param name="Data"></param>
        /// <param name="orderBy"></param>
        public void AddData(Hashtable Data, bool orderBy)
        {
            // Every key must be a byte; the foreach cast throws InvalidCastException for any other
            // key type.
            byte[] ids = new byte[Data.Count];
            int i = 0;

            // Put loggers in rigth order from left to rigtht
            foreach (byte j in Data.Keys)
            {
                ids[i++] = j;  // Collect the unique ID LoggerID numbers
            }

            // Performs sorting of logger values
            if (orderBy)
                ids = SortArrayAssending(ids);
            else
                ids = SortArrayDeAssending(ids);

            // Given the ids of the loggers, adding them to the table.
            for (i = 0; i < ids.Length; i++)
            {
                string Alias = GetAlias(ids[i]);

                // Setup the first columns containing the id and the log date (Time of reading)
                String AliasedColumnLogDate = Alias + " Log Date";
                // Existing logger columns are reused, so a repeated call appends rows instead of
                // adding columns.
                int col = find_col(AliasedColumnLogDate);
                if (col < 0)
                {
                    // The column names "<alias> Log Date" and "<alias> <unit>" are the keys the
                    // second loop uses to find the cells. The header breaks after the alias.
                    Table.Columns.Add(AliasedColumnLogDate, Alias + "\n" + "Log Date ");  // Input in the Column header of the log files
                    Table.Columns[AliasedColumnLogDate].Width = 120;
                    Table.Columns[AliasedColumnLogDate].ValueType = typeof(string);

                    // Every second logger in sorted order, the second, fourth and so on, gets a
                    // light blue background.
                    if (i % 2 == 1)
                        Table.Columns[AliasedColumnLogDate].DefaultCellStyle.BackColor = Color.LightBlue;

                    // the add logged units as columns
                    // four loggers can to four menueitems oxygen %, ppm, hPa, saturation percent
                    for (int j = 0; j < logged_unit.Length; j++)
                    {
                        AliasedColumnLogDate = Alias + " " + logged_unit[j];   // concatenate the new column 
                        Table.Columns.Add(AliasedColumnLogDate, Alias + "\n" + logged_unit[j]);  // the head for each of the new columns
                        Table.Columns[AliasedColumnLogDate].ValueType = typeof(decimal);

                        if (i % 2 == 1)
                        {
                            Table.Columns[AliasedColumnLogDate].DefaultCellStyle.BackColor = Color.LightBlue;
                        }
                    }
                }
                // the 1st and second and the following of the logged values header names have been setup to the grid
            }
            // First time through the loop the first two column ostrtuct to the No 0 value, and 
            // and there onwards the incremented one to the following alias (logger name read from the IDAlias.txt file).

            // Next for statement setup the gird - columns - the length of the ids table is determaine for the least or the most time
            // a calibrated (a logger ID) unit was recording values. 
            foreach (byte id in Data.Keys)
            {
                List<log_c> log = (List<log_c>)Data[id];

                try
                {
                    int row = 0;
                    string alias = GetAlias(id);
                    String AliasedColumnLogDate = alias + " Log Date";

                    //setup the row index variable "row" to point to the first row without data
                    for (row = 0; row < Table.Rows.Count; row++)
                    {
                        if (Table.Rows[row].Cells[AliasedColumnLogDate].Value == null) break;
                        if (Table.Rows[row].Cells[AliasedColumnLogDate].Value.ToString() == "") break;
                    }

                    // create a row pr log - at time of logging
                    foreach (log_c l in log)
                    {
                        // Enter data into next row - there before, have been allready chekced 
                        // with the row variabel - in the top of the method, that the row existed or not.
                        if (row + 1 >= Table.Rows.Count)
                        {
                            Table.Rows.Add();
                        }

                        // Update with new values from logger - IDAlias file at this point can have changed since
                        // first time - reSET the alia to the logger ID
                        alias = GetAlias(id);
                        AliasedColumnLogDate = alias + " Log Date";

                        // Date and long time in the current culture, stored as text to match the
                        // column's string type.
                        Table.Rows[row].Cells[AliasedColumnLogDate].Value = l.LogTime.ToShortDateString() + " " + l.LogTime.ToLongTimeString();

                        // Create the cells next to the Logdate column in the configuratio tool
                        for (int j = 0; j < logged_unit.Length; j++)
                        {
                            AliasedColumnLogDate = alias + " " + logged_unit[j];

                            try
                            {
                                // Value j belongs to unit j. It is rounded to one decimal with
                                // round-half-to-even, e.g. 20.46 becomes 20.5 and 20.45 becomes
                                // 20.4.
                                Table.Rows[row].Cells[AliasedColumnLogDate].Value = Decimal.Round((Decimal)l.logged_val[j], 1);
                            }
                            catch (Exception ex)
                            {
                                Debug.WriteLine("AddData: " + ex.Message.ToString() + "\n");
                                // A value that fails here (not a number, or a unit the
                                // logger has no value for) leaves its cell empty, and the
                                // other cells of the row are still filled.
                                Table.Rows[row].Cells[AliasedColumnLogDate].Value = null;
                            }
                        }
                        // A filled row cannot be edited.
                        Table.Rows[row].ReadOnly = true;
                        row++;
                    }
                }
                catch (Exception exe)
                {
                    Debug.WriteLine("AddData2: " + exe.Message.ToString() + "\n");
                }
            }

        }
        #endregion
    }
}
