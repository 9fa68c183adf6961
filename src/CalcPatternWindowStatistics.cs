/*
 * Computes summary statistics over a series of doubles in four windows: the whole series (index 0)
 * and three consecutive slices (indices 1 to 3). setData stores the series, resets the result
 * array and sets the window bounds L0 to L3. calcWindowStatistics then fills each window's entry
 * in a fixed order, because later steps read the average, deviation, max and min written by
 * earlier ones. Results go out either as CSV rows (OpenResultsFile, RecordResultsToFile per
 * sample, CloseResultsFile) or as one string per sample added to the owner's
 * PatternWindowsProperties. Every method catches its own exceptions and stores the message in
 * lastError instead of throwing.
 */
using System;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using ChartDirector;

namespace DetectorThinClient
{
	public class CalcPatternWindowStatistics
	{
		PatternsManager owner;
		/// <summary>
		/// Holds the message of the most recent caught exception; it is never cleared, so callers
		/// must compare or reset it themselves.
		/// </summary>
		public string lastError;
		string PatternDescription;
		string Database;
		double[] data = new double[1];
		public Definitions.PatternWindowStatistics[] myPatternWindowStatistics = new Definitions.PatternWindowStatistics[4];
		/// <summary>
		/// Inclusive index bounds of the windows, set by setIntervals: window 0 is L0..L3, window 1
		/// is L0..L1, window 2 is L1..L2 and window 3 is L2..L3.
		/// </summary>
		public int L0; public int L1; public int L2; public int L3;
		private StreamWriter ResultsSW;
		public CalcPatternWindowStatistics(PatternsManager obj, string _PatternDescription, string _Database)
		{
			try
			{
				owner = obj;
				PatternDescription = _PatternDescription;
				Database = _Database;
				myPatternWindowStatistics = new Definitions.PatternWindowStatistics[4];
			}
			catch (Exception ex)
			{
				lastError = ex.Message;
			}
		}

		public void setData(double[] theData)
		{
			try
			{
				// The array is kept by reference, not copied, so later changes by the caller show
				// up in the next calculation.
				data = theData;
				myPatternWindowStatistics = new Definitions.PatternWindowStatistics[4];
				setIntervals();
			}
			catch (Exception ex)
			{
				lastError = ex.Message;
			}
		}

		/// <summary>
		/// The parameter shadows the data field and is used only for CV1; every window statistic
		/// reads the series stored by setData.
		/// </summary>
		public bool calcWindowStatistics(double data)
		{
			try
			{
				// Averages run first because calcAVG also sets W_Max and W_Min, which
				// calRatioAboveBelow reads. calcSTD, calcMaxNormal and calcMinNormal all read
				// W_Avg.
				calcAVG(L0, L3, 0); calcAVG(L0, L1, 1); calcAVG(L1, L2, 2); calcAVG(L2, L3, 3);
				// Standard deviations must come before the normalized extremes and CV1, which
				// divide by W_Std.
				calcSTD(L0, L3, 0); calcSTD(L0, L1, 1); calcSTD(L1, L2, 2); calcSTD(L2, L3, 3);
				calcMedian(L0, L3, 0); calcMedian(L0, L1, 1); calcMedian(L1, L2, 2); calcMedian(L2, L3, 3);
				calcMaxNormal(L0, L3, 0); calcMaxNormal(L0, L1, 1); calcMaxNormal(L1, L2, 2); calcMaxNormal(L2, L3, 3);
				calcMinNormal(L0, L3, 0); calcMinNormal(L0, L1, 1); calcMinNormal(L1, L2, 2); calcMinNormal(L2, L3, 3);
				calRatioAboveBelow(L0, L3, 0); calRatioAboveBelow(L0, L1, 1); calRatioAboveBelow(L1, L2, 2); calRatioAboveBelow(L2, L3, 3);
				calcCV1(0, data); calcCV1(1, data); calcCV1(2, data); calcCV1(3, data);
				return true;
			}
			catch (Exception ex)
			{
				lastError = ex.Message;
				return false;
			}
		}
		public void OpenResultsFile()
		{
			try
			{
				if (!Directory.Exists(@"c:\PatternResults\") == true)
				{
					Directory.CreateDirectory(@"c:\PatternResults\");
				}
				// The file name has minute resolution and is opened with append false, so a second
				// open in the same minute overwrites the earlier file.
				string CurDateTime = @"c:\PatternResults\Pattern_" + DateTime.Now.ToString("yyyyMMdd_HHmm") + ".csv";
				ResultsSW = new StreamWriter(CurDateTime, false);
				ResultsSW.WriteLine("//------------------------//");
				ResultsSW.WriteLine("// Site.....:" + Database);
				ResultsSW.WriteLine("// Pattern..:" + PatternDescription);
				ResultsSW.WriteLine("// Site.....:" + Database);
				ResultsSW.WriteLine("//------------------------//");
				ResultsSW.Write("TimeStamp,Sample,");
				// Writes 15 column names per window, giving 60 columns between Sample and the
				// final Class column.
				for (int k = 0; k <= 3; k++)
				{
					ResultsSW.Write("Avg_" + k.ToString() + ",");
					ResultsSW.Write("Std_" + k.ToString() + ",");
					ResultsSW.Write("Median_" + k.ToString() + ",");
					ResultsSW.Write("Max_" + k.ToString() + ",");
					ResultsSW.Write("Min_" + k.ToString() + ",");
					ResultsSW.Write("HighPointNormal_" + k.ToString() + ",");
					ResultsSW.Write("LowPointNormal_" + k.ToString() + ",");
					ResultsSW.Write("RatioAreaAboveBelow_" + k.ToString() + ",");
					ResultsSW.Write("FirstDerivative_" + k.ToString() + ",");
					ResultsSW.Write("SecondDerivative_" + k.ToString() + ",");
					ResultsSW.Write("P2N_" + k.ToString() + ",");
					ResultsSW.Write("N2P_" + k.ToString() + ",");
					ResultsSW.Write("Pos_" + k.ToString() + ",");
					ResultsSW.Write("Neg_" + k.ToString() + ",");
					ResultsSW.Write("CV1_" + k.ToString() + ",");
				}
				ResultsSW.WriteLine("Class");
			}
			catch (Exception ex)
			{
				lastError = ex.Message;
			}
		}
		/// <summary>
		/// Must follow OpenResultsFile. Without it ResultsSW is null, the write throws, and only
		/// lastError records the failure.
		/// </summary>
		public void RecordResultsToFile(DateTime currentTime, double data)
		{
			try
			{
				ResultsSW.Write(currentTime.ToString("yyyy/MM/dd HH:mm:ss") + ",");
				ResultsSW.Write(data.ToString("0.000", CultureInfo.InvariantCulture) + ",");
				// CV1 is recomputed here from this call's data argument, so the written value uses
				// this sample even if calcWindowStatistics got a different one.
				for (int k = 0; k <= 3; k++)
				{
					if (data != 0)
						myPatternWindowStatistics[k].W_CV1 = myPatternWindowStatistics[k].W_Std / data;
					else
						myPatternWindowStatistics[k].W_CV1 = myPatternWindowStatistics[k].W_Std / 0.0001;
					ResultsSW.Write(myPatternWindowStatistics[k].W_Avg.ToString("0.0000", CultureInfo.InvariantCulture) + ",");
					ResultsSW.Write(myPatternWindowStatistics[k].W_Std.ToString("0.0000", CultureInfo.InvariantCulture) + ",");
					ResultsSW.Write(myPatternWindowStatistics[k].W_Median.ToString("0.0000", CultureInfo.InvariantCulture) + ",");
					ResultsSW.Write(myPatternWindowStatistics[k].W_Max.ToString("0.0000", CultureInfo.InvariantCulture) + ",");
					ResultsSW.Write(myPatternWindowStatistics[k].W_Min.ToString("0.0000", CultureInfo.InvariantCulture) + ",");
					ResultsSW.Write(myPatternWindowStatistics[k].W_HighPointNormal.ToString("0.0000", CultureInfo.InvariantCulture) + ",");
					ResultsSW.Write(myPatternWindowStatistics[k].W_LowPointNormal.ToString("0.0000", CultureInfo.InvariantCulture) + ",");
					ResultsSW.Write(myPatternWindowStatistics[k].W_RatioAreaAboveBelow.ToString("0.0000", CultureInfo.InvariantCulture) + ",");
					ResultsSW.Write(myPatternWindowStatistics[k].W_FirstDerivative.ToString("0.0000", CultureInfo.InvariantCulture) + ",");
					ResultsSW.Write(myPatternWindowStatistics[k].W_SecondDerivative.ToString("0.0000", CultureInfo.InvariantCulture) + ",");
					// Each derivative flag is written as 1 or 0.
					if (myPatternWindowStatistics[k].PositiveToNegativeDerivative == true)
						ResultsSW.Write("1" + ",");
					else
						ResultsSW.Write("0" + ",");
					if (myPatternWindowStatistics[k].NegativeToPositiveDerivative == true)
						ResultsSW.Write("1" + ",");
					else
						ResultsSW.Write("0" + ",");
					if (myPatternWindowStatistics[k].PositiveDerivative == true)
						ResultsSW.Write("1" + ",");
					else
						ResultsSW.Write("0" + ",");
					if (myPatternWindowStatistics[k].NegativeDerivative == true)
						ResultsSW.Write("1" + ",");
					else
						ResultsSW.Write("0" + ",");
					ResultsSW.Write(myPatternWindowStatistics[k].W_CV1.ToString("0.0000", CultureInfo.InvariantCulture) + ",");
				}
				// The asterisk fills the Class column of the header.
				ResultsSW.WriteLine("*");
				// Flushing after every row keeps the file complete up to the last sample if the
				// program stops before CloseResultsFile.
				ResultsSW.Flush();
			}
			catch (Exception ex)
			{
				lastError = ex.Message;
			}
		}
		public void RecordResultsToMemory(DateTime currentTime, double data)
		{
			try
			{
				// Builds the same fields as a file row, but the sample has four decimals instead
				// of three and no trailing class marker.
				string SD = currentTime.ToString("yyyy/MM/dd HH:mm:ss") + "," + data.ToString("0.0000", CultureInfo.InvariantCulture) + ",";
				for (int k = 0; k <= 3; k++)
				{
					if (data != 0)
						myPatternWindowStatistics[k].W_CV1 = myPatternWindowStatistics[k].W_Std / data;
					else
						myPatternWindowStatistics[k].W_CV1 = myPatternWindowStatistics[k].W_Std / 0.0001;
					SD += myPatternWindowStatistics[k].W_Avg.ToString("0.0000", CultureInfo.InvariantCulture) + ",";
					SD += myPatternWindowStatistics[k].W_Std.ToString("0.0000", CultureInfo.InvariantCulture) + ",";
					SD += myPatternWindowStatistics[k].W_Median.ToString("0.0000", CultureInfo.InvariantCulture) + ",";
					SD += myPatternWindowStatistics[k].W_Max.ToString("0.0000", CultureInfo.InvariantCulture) + ",";
					SD += myPatternWindowStatistics[k].W_Min.ToString("0.0000", CultureInfo.InvariantCulture) + ",";
					SD += myPatternWindowStatistics[k].W_HighPointNormal.ToString("0.0000", CultureInfo.InvariantCulture) + ",";
					SD += myPatternWindowStatistics[k].W_LowPointNormal.ToString("0.0000", CultureInfo.InvariantCulture) + ",";
					SD += myPatternWindowStatistics[k].W_RatioAreaAboveBelow.ToString("0.0000", CultureInfo.InvariantCulture) + ",";
					SD += myPatternWindowStatistics[k].W_FirstDerivative.ToString("0.0000", CultureInfo.InvariantCulture) + ",";
					SD += myPatternWindowStatistics[k].W_SecondDerivative.ToString("0.0000", CultureInfo.InvariantCulture) + ",";
					if (myPatternWindowStatistics[k].PositiveToNegativeDerivative == true)
						SD += "1" + ",";
					else
						SD += "0" + ",";
					if (myPatternWindowStatistics[k].NegativeToPositiveDerivative == true)
						SD += "1" + ",";
					else
						SD += "0" + ",";
					if (myPatternWindowStatistics[k].PositiveDerivative == true)
						SD += "1" + ",";
					else
						SD += "0" + ",";
					if (myPatternWindowStatistics[k].NegativeDerivative == true)
						SD += "1" + ",";
					else
						SD += "0" + ",";
					SD += myPatternWindowStatistics[k].W_CV1.ToString("0.0000", CultureInfo.InvariantCulture) + ",";
				}
				// Keyed by the timestamp to the second, so two samples in the same second share a
				// key.
				owner.PatternWindowsProperties.Add(currentTime.ToString("yyyy/MM/dd HH:mm:ss"), SD);
			}
			catch (Exception ex)
			{
				lastError = ex.Message;
			}
		}
		public void CloseResultsFile()
		{
			try
			{
				ResultsSW.Flush();
				ResultsSW.Close();
			}
			catch (Exception ex)
			{
				lastError = ex.Message;
			}
		}
		private void setIntervals()
		{
			try
			{
				L0 = 0;
				// Splits the series into thirds by integer division. For length 10, L3 = 9, L1 = 3
				// and L2 = 6, giving windows 0..3, 3..6 and 6..9. For length 11 the last window is
				// 6..10, so it gets the remainder. Boundary indices L1 and L2 each belong to two
				// windows. An empty array gives L3 = -1 and L1 = L2 = 0, since integer division
				// truncates toward zero.
				L3 = data.Length - 1;
				L1 = L3 / 3;
				L2 = L1 * 2;
			}
			catch (Exception ex)
			{
				lastError = ex.Message;
			}
		}
		private void calcAVG(int L, int H, int indexOut)
		{
			// max and min start at the opposite extremes so that the first element in the window
			// replaces both.
			double avg = 0, max = double.MinValue, min = double.MaxValue;
			try
			{
				for (int i = L; i <= H; i++)
				{
					avg += data[i];
					if (data[i] > max)
						max = data[i];
					if (data[i] < min)
						min = data[i];
				}
				// Number of points in the inclusive range H..L.
				int aux = H - L + 1;
				myPatternWindowStatistics[indexOut].W_Avg = avg / aux;
				myPatternWindowStatistics[indexOut].W_Max = max;
				myPatternWindowStatistics[indexOut].W_Min = min;
			}
			catch (Exception ex)
			{
				lastError = ex.Message;
			}
		}
		/// <summary>
		/// Population deviation: the squared differences from W_Avg are divided by N, not N-1.
		/// Example: 2, 4 and 6 have average 4, so sqrt((4 + 0 + 4) / 3) ≈ 1.633.
		/// </summary>
		private void calcSTD(int L, int H, int indexOut)
		{
			double std = 0;
			try
			{
				double avg = myPatternWindowStatistics[indexOut].W_Avg;
				for (int i = L; i <= H; i++)
				{
					std += ((data[i] - avg) * (data[i] - avg));
				}
				int aux = H - L + 1;
				double aux2;
				if (aux > 0)
					aux2 = std / aux;
				else
					aux2 = 0;
				myPatternWindowStatistics[indexOut].W_Std = Math.Sqrt(aux2);
			}
			catch (Exception ex)
			{
				lastError = ex.Message;
			}
		}
		private void calcMedian(int L, int H, int indexOut)
		{
			double[] data_sorted = new double[1];
			try
			{
				data_sorted = new double[H - L + 1];
				for (int i = L; i <= H; i++)
				{
					data_sorted[i - L] = data[i];
				}
				Array.Sort(data_sorted);
				// For an odd count this is the true middle, for example index 2 of 5. For an even
				// count it is the upper of the two middle values, for example index 2 of 4, with
				// no averaging.
				int aux = data_sorted.Length / 2;
				myPatternWindowStatistics[indexOut].W_Median = data_sorted[aux];
			}
			catch (Exception ex)
			{
				lastError = ex.Message;
			}
		}
		/// <summary>
		/// Stores the largest z-score (value minus average, divided by deviation) in the window.
		/// Example: 2, 4 and 6 give (6 - 4) / 1.633 ≈ 1.225.
		/// </summary>
		private void calcMaxNormal(int L, int H, int indexOut)
		{
			double normalized = double.MinValue;
			try
			{
				double aux;
				double avg = myPatternWindowStatistics[indexOut].W_Avg;
				double std = myPatternWindowStatistics[indexOut].W_Std;
				for (int i = L; i <= H; i++)
				{
					if (std > 0)
					{
						aux = ((data[i] - avg) / std);
						if (aux > normalized)
							normalized = aux;
					}
					else
						aux = 0;
				}
				// Writes "Stop" to the console when the extreme z-score falls outside ±100; the
				// stored value is unchanged.
				if (normalized > 100 || normalized < -100)
				{
					Console.WriteLine("Stop");
				}
				// With zero deviation no z-score is computed, so the sentinel stays and is
				// replaced by 0.
				if (normalized == double.MinValue)
				{
					normalized = 0;
				}
				myPatternWindowStatistics[indexOut].W_HighPointNormal = normalized;
			}
			catch (Exception ex)
			{
				lastError = ex.Message;
			}
		}
		/// <summary>
		/// Mirror of calcMaxNormal for the smallest z-score. The check is std != 0 rather than std
		/// &gt; 0, which has the same effect for a square root.
		/// </summary>
		private void calcMinNormal(int L, int H, int indexOut)
		{
			double normalized = double.MaxValue;
			try
			{
				double aux;
				double avg = myPatternWindowStatistics[indexOut].W_Avg;
				double std = myPatternWindowStatistics[indexOut].W_Std;
				for (int i = L; i <= H; i++)
				{
					if (std != 0)
					{
						aux = ((data[i] - avg) / std);
						if (aux < normalized)
							normalized = aux;
					}
					else
						aux = 0;
				}
				if (normalized == double.MaxValue)
				{
					normalized = 0;
				}
				myPatternWindowStatistics[indexOut].W_LowPointNormal = normalized;
			}
			catch (Exception ex)
			{
				lastError = ex.Message;
			}
		}
		/// <summary>
		/// Divides the summed distance of each point below the window max by its summed distance
		/// above the window min. Example: for 1, 2 and 4, above = 3 + 2 + 0 = 5 and below = 0 + 1 +
		/// 3 = 4, so the ratio is 1.25.
		/// </summary>
		private void calRatioAboveBelow(int L, int H, int indexOut)
		{
			try
			{
				double HighPoint, LowPoint;
				double AreaAbove = 0, AreaBelow = 0;
				HighPoint = myPatternWindowStatistics[indexOut].W_Max;
				LowPoint = myPatternWindowStatistics[indexOut].W_Min;
				for (int i = L; i <= H; i++)
				{
					AreaAbove = AreaAbove + Math.Abs(HighPoint - data[i]);
					AreaBelow = AreaBelow + Math.Abs(LowPoint - data[i]);
				}
				// If all values are equal, AreaBelow is 0 and the ratio field is left unchanged.
				if (AreaBelow > 0)
				{
					myPatternWindowStatistics[indexOut].W_RatioAreaAboveBelow = AreaAbove / AreaBelow;
				}
			}
			catch (Exception ex)
			{
				lastError = ex.Message;
			}
		}
		/// <summary>
		/// Divides the window deviation by the given sample value, not by the window average. A
		/// zero sample is replaced by 0.0001, so a deviation of 2 gives 20000.
		/// </summary>
		private void calcCV1(int indexOut, double data)
		{
			try
			{
				if (data != 0)
					myPatternWindowStatistics[indexOut].W_CV1 = myPatternWindowStatistics[indexOut].W_Std / data;
				else
					myPatternWindowStatistics[indexOut].W_CV1 = myPatternWindowStatistics[indexOut].W_Std / 0.0001;
			}
			catch (Exception ex)
			{
				lastError = ex.Message;
			}
		}
	}
}
