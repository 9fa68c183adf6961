/*
 * Reads one measurement column and its timestamps from a comma-separated file into parallel
 * arrays. It also writes one-, two- and three-dimensional arrays back out as comma-separated rows.
 * Each written row holds the element's indexes followed by its value, under a header built by
 * compile_Header.
 */
using System;
using System.Collections.Generic;

using System.IO;
using System.Globalization;
using System.Linq;

namespace DetectorThinClient
{
    class SM_CSV_Operations
    {

        static string CONST_TIMESTAMP_LABEL = "TimeStamp";
        /// <summary>
        /// Timestamps must match this exact pattern; rows in any other format are dropped.
        /// </summary>
        static string CONST_TIMESTAMP_FORMAT = "yyyy-MM-dd HH:mm:ss";



        /// <summary>
        /// The first line is the header, and it gives the column positions of "TimeStamp" and of
        /// the measurement. Lines are split on every comma, with no handling of quotes. A row is
        /// kept only if both its timestamp and its value parse. If either column is missing from
        /// the header, its index is -1, every row fails, and all four arrays come back empty.
        /// </summary>
        public static (DateTime[], double[], int[], bool[]) ReadFile(string filename, string measurement)
        {
            List<DateTime> timeStamps = new List<DateTime>();
            List<double> values = new List<double>();

            double[] valuesArray;
            int[] phase;
            bool[] metadata;

            using (StreamReader reader = new StreamReader(filename))
            {
                int rowCount = 0;
                int indexTimeStamp = -1;
                int indexMeasurement = -1;

                DateTime DateTimeResult = DateTime.Now;
                double doubleResult = -1;
                bool rowAccepted = false;
                while (!reader.EndOfStream)
                {
                    var line = reader.ReadLine();
                    var values_res = line.Split(',');

                    if (rowCount == 0)
                    {
                        indexTimeStamp = new List<string>(values_res).IndexOf(CONST_TIMESTAMP_LABEL);
                        indexMeasurement = new List<string>(values_res).IndexOf(measurement);
                    }
                    else
                    {
                        rowAccepted = false;
                        try{
                            DateTimeResult = DateTime.ParseExact(values_res[indexTimeStamp], CONST_TIMESTAMP_FORMAT, CultureInfo.InvariantCulture);
                            
                            // Both the timestamp and the value are parsed in the invariant culture,
                            // so the decimal separator does not depend on the machine's locale.
                            doubleResult = Double.Parse(values_res[indexMeasurement], CultureInfo.InvariantCulture);
                            rowAccepted = true;

                        }
                        catch(Exception e) { }
                        finally
                        {
                            if (rowAccepted)
                            {
                                timeStamps.Add(DateTimeResult);
                                values.Add(doubleResult);
                            }
                        }

                    }
                    rowCount++;

                }
            }

            valuesArray = values.ToArray();
            DateTime[] timeStampsArray = timeStamps.ToArray();

            // phase and metadata are only default-filled, with 0 and false, and have the same
            // length as the accepted rows.
            phase = Enumerable.Repeat(0, valuesArray.Length).ToArray();
            metadata = Enumerable.Repeat(false, valuesArray.Length).ToArray();

            return (timeStampsArray, valuesArray, phase, metadata);
        }


        /// <summary>
        /// For single value array
        /// </summary>
        public static void writeArrayToFile_1D<T>(T[] arr, string[] array_names, String filename)
        {
            List<string> str = new List<string>();
            str.Add(compile_Header(array_names));
            for (int i = 0; i < arr.Length; i++)
            {
                // The value is written in the invariant culture, so a decimal point is always
                // used.
                String line = i + "," + Convert.ToString(arr[i], CultureInfo.InvariantCulture);
                str.Add(line);
            }



            File.WriteAllLines(@filename, str);

        }


        /// <summary>
        /// for 2 value arrays
        /// </summary>
        public static void writeArrayToFile_2D<T>(T[,] arr, string[] array_names, String filename)
        {
            List<string> str = new List<string>();

            str.Add(compile_Header(array_names));

            for (int i = 0; i < arr.GetLength(0); i++)
            {
                for (int j = 0; j < arr.GetLength(1); j++)
                {

                    // Example: a 2 by 2 array produces four rows, from "0,0,..." to "1,1,...".
                    // Here the value is formatted by string concatenation, which uses the current
                    // culture, unlike the one-dimensional writer.
                    String line = i + "," + j + "," + arr[i, j];
                    str.Add(line);

                }
            }

            File.WriteAllLines(@filename, str);

        }

        /// <summary>
        /// for 3 value arrays
        /// </summary>
        public static void writeArrayToFile_3D<T>(T[,,] arr, string[] array_names, String filename)
        {
            List<string> str = new List<string>();
            str.Add(compile_Header(array_names));
            


            for (int i = 0; i < arr.GetLength(0); i++)
            {
                for (int j = 0; j < arr.GetLength(1); j++)
                {
                    for (int k = 0; k < arr.GetLength(2); k++)
                    {
                        String line = i +  "," + j +  "," + k + "," + arr[i, j, k];
                        str.Add(line);
                    }
                }
            }

            File.WriteAllLines(@filename, str);

        }

        /// <summary>
        /// Expects one name per index column, and always appends a final Value column. Example:
        /// {"Row","Col"} gives "Row,Col,Value", and an empty array gives ",Value".
        /// </summary>
        public static  string compile_Header(string[] array_names)
        {

            string result = "";
            for (int i = 0; i < array_names.Length; i++)
            {
                if (i > 0)
                    result += ",";

                result += array_names[i];
            }
            result += ",Value";


            return result;
        }
    }
}
