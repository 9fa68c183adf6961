using System;
using System.Windows;
using System.Windows.Forms ;
using System.Data ;
using System.Data.SqlClient ;
using System.IO;
using System.Reflection;

namespace DetectorThinClient
{
	/// <summary>
	/// This is a container class that holds external static functions
	/// </summary>
	public class GeneralLib
	{
		private	Program owner ;

		public GeneralLib(Program obj)
		{
			owner = obj;
		}
		/// <summary>
		/// Retrieve the last directory that was used to open a model file from the system Registry
		/// </summary>
		/// <returns>the directory path</returns>
		public string GetLastDirectory()
		{
			RegManager _regMan = new RegManager(owner);
			string tempPath = "";
			bool fromLocalMachine = true;

			try
			{
				if(_regMan.GetRegEntryS("ModelDir", ref tempPath, ref fromLocalMachine) == true)
				{
					return tempPath;
				}
				else
				{
					return "";
				}
			}
			catch(Exception er)
			{
				owner.myLogManager.AddLine2LogFile(er.Message,this.GetType().Name,MethodBase.GetCurrentMethod().Name,(int)Definitions.Enumerators.eLogging.Error,System.Threading.Thread.CurrentThread.Name);
				return "";
			}
		}
		/// <summary>
		/// open a dialog box, let the user select a file, and returns the file name
		/// </summary>
		/// <returns>the file name and path</returns>
		public string GetFileNameFromDialog()
		{
			try
			{
				OpenFileDialog openDialog = new OpenFileDialog();
				openDialog.InitialDirectory = @"c:\";
				openDialog.Filter = "txt files (*.txt)|*.txt|All files (*.*)|*.*";
				openDialog.FilterIndex = 2;
				openDialog.RestoreDirectory = true;
				if (openDialog.ShowDialog() == DialogResult.OK) 
				{
					return openDialog.FileName;
				}
				else 
				{
					return "";
				}
			}
			catch(Exception er)
			{
				owner.myLogManager.AddLine2LogFile(er.Message,this.GetType().Name,MethodBase.GetCurrentMethod().Name,(int)Definitions.Enumerators.eLogging.Error,System.Threading.Thread.CurrentThread.Name);
				return "";
			}
		}
		/// <summary>
		/// exports a DataTable to a CSV file
		/// </summary>
		/// <param name="dt"></param>
		/// <param name="fileName"></param>
		[STAThread]
		public void Export2CSV(DataTable dt, string fileName)

		{
			try
			{
				// no file name provided, ask user to provied one
				// user could press cancel, returning an empty file name, in that case, return without processing
				StreamWriter writer;
				// An empty file name means the user picks the target; cancelling the dialog
				// returns without writing anything.
				if(fileName.Equals(""))
				{
					SaveFileDialog saveAs = new SaveFileDialog();
					saveAs.Filter = "CSV files (*.csv)|*.csv";
					saveAs.RestoreDirectory = true;
					if (saveAs.ShowDialog() != DialogResult.OK)
					{
						return;
					}
					writer = new StreamWriter(saveAs.FileName,false);
				}
				else
				{
					writer = new StreamWriter(fileName,false);
				}

				string Line = "";
				// make the column names in the first rows of the file
				for(int i = 0; i < dt.Columns.Count; i++)
				{
					if(!Line.Equals(""))
					{
						Line += ",";
					}
					Line += dt.Columns[i].ColumnName;
				}
				writer.WriteLine(Line);
				writer.Flush();
							
				for (int i = 0; i < dt.Rows.Count; i++)
				{
					Line = "";
					for(int j = 0; j < dt.Columns.Count; j++)
					{
						if(j > 0)
						{
							Line += ",";
						}
						if(dt.Rows[i]!=null)
						{
							if(dt.Rows[i][j]==null)
								Line += " ";
							else
								Line += dt.Rows[i][j].ToString();
						}
					}
					writer.WriteLine(Line);
					writer.Flush();
				}
				writer.Flush();
				writer.Close();
				MessageBox.Show("Report is ready\nReport results are located at the Output file name");
			}
			catch(Exception er)
			{
				owner.myLogManager.AddLine2LogFile(er.Message,this.GetType().Name,MethodBase.GetCurrentMethod().Name,(int)Definitions.Enumerators.eLogging.Error,System.Threading.Thread.CurrentThread.Name);
				MessageBox.Show("Report production failed\nPlease see system log file for details");
			}
		}
		/// <summary>
		/// exports a DataTable to a CSV file
		/// </summary>
		/// <param name="dt"></param>
		/// <param name="fileName"></param>
		public void Export2File(DataTable dt, string fileName)

		{
			try
			{
				StreamWriter writer = new StreamWriter(fileName,false);
			
				string Line = "";
				// make the column names in the first rows of the file
				for(int i = 0; i < dt.Columns.Count; i++)
				{
					if(!Line.Equals(""))
					{
						Line += ",";
					}
					Line += dt.Columns[i].ColumnName;
				}
				writer.WriteLine(Line);
				writer.Flush();
							
				for (int i = 0; i < dt.Rows.Count; i++)
				{
					Line = "";
					for(int j = 0; j < dt.Columns.Count; j++)
					{
						if(!Line.Equals(""))
						{
							Line += ",";
						}
						if(dt.Rows[i]!=null)
						{
							if(dt.Rows[i][j]==null)
								Line += " ";
							else
								Line += dt.Rows[i][j].ToString();
						}
					}
					writer.WriteLine(Line);
					writer.Flush();
				}
				writer.Flush();
				writer.Close();
			}
			catch(Exception ex)
			{
				owner.myLogManager.AddLine2LogFile(ex.Message,this.GetType().Name,MethodBase.GetCurrentMethod().Name,(int)Definitions.Enumerators.eLogging.Error,System.Threading.Thread.CurrentThread.Name);
			}
		}
		/// <summary>
		/// test if a string contains only letters and digits
		/// </summary>
		/// <param name="sqlstr"></param>
		/// <returns></returns>
		public bool SQLValid(string sqlstr)
		{
			int i;
			int strLen;
			int[] myAsciiStrArr;
			strLen = sqlstr.Length;
			myAsciiStrArr = new int[strLen];
			
			try
			{
				for(i=0;i<strLen;i++)
				{
					myAsciiStrArr[i] = sqlstr[i];
				}
				
				for(i=0;i<myAsciiStrArr.Length;i++)
				{
					if((myAsciiStrArr[i]<48) || (myAsciiStrArr[i]>57))
					{
						if((myAsciiStrArr[i]<65) || (myAsciiStrArr[i]>90))
						{
							if((myAsciiStrArr[i]<97) || (myAsciiStrArr[i]>122))
							{
								return false;
							}
						}
					}
				}
				return true;
			}
			catch(Exception ex)
			{
				owner.myLogManager.AddLine2LogFile(ex.Message,this.GetType().Name,MethodBase.GetCurrentMethod().Name,(int)Definitions.Enumerators.eLogging.Error,System.Threading.Thread.CurrentThread.Name);
				return (false);
			}
		}
		/// <summary>
		/// average a vector ignoring NaN values
		/// </summary>
		/// <param name="vector"></param>
		/// <param name="result"></param>
		/// <returns></returns>
		public bool AVGVector(double[] vector,ref double result)

		{
			double sum = 0.00;
			int items = 0;
			try
			{
				for(int i=0;i<vector.Length;i++)
				{
					if(!double.IsNaN(vector[i]))
					{
						sum += vector[i];
						items++;
					}
				}
				if(items>0)
				{
					result = sum/items;
				}
				else
				{
					result = 0;
				}
				return true;
			}
			catch(Exception ex)
			{
				owner.myLogManager.AddLine2LogFile(ex.Message,this.GetType().Name,MethodBase.GetCurrentMethod().Name,(int)Definitions.Enumerators.eLogging.Error,System.Threading.Thread.CurrentThread.Name);
				return false;
			}

		}
		/// <summary>
		/// finds the vector middle point
		/// NOTE: modifies the original vector by sorting it
		/// </summary>
		/// <param name="vector"></param>
		/// <param name="result"></param>
		/// <returns></returns>
		public bool MEDIANVector(double[] vector,ref double result)
			
		{
			try
			{
				//Sort numbers using the already existing funciton
				Array.Sort(vector);
				// For an even length this takes the upper of the two middle values; for {1,2,3,4},
				// it gives 3. An empty vector throws, which is logged and returns false.
				int mid = vector.Length / 2;
				result = vector[mid];
				return true;
			}
			catch(Exception ex)
			{
				owner.myLogManager.AddLine2LogFile(ex.Message,this.GetType().Name,MethodBase.GetCurrentMethod().Name,(int)Definitions.Enumerators.eLogging.Error,System.Threading.Thread.CurrentThread.Name);
				return false;
			}
		}
		/// <summary>
		/// calculate the standard deviation of a vector
		/// </summary>
		/// <param name="vector"></param>
		/// <param name="result"></param>
		/// <returns></returns>
		public bool STDVector(double[] vector,ref double result)
			
		{
			double sum = 0.00;
			double STD = 0.00;
			int items = 0;
			double avg=0.00;
			try
			{
				AVGVector(vector,ref avg);
				for(int i=0;i<vector.Length;i++)
				{
					if(!double.IsNaN(vector[i]))
					{
						sum += (vector[i]-avg)*(vector[i]-avg);
						items++;
					}
				}
				if(items>0)
				{
					STD = sum/items;
					result =  Math.Sqrt(STD);
				}
				else
				{
					result = 0;
				}
				return true;
			}
			catch(Exception ex)
			{
				owner.myLogManager.AddLine2LogFile(ex.Message,this.GetType().Name,MethodBase.GetCurrentMethod().Name,(int)Definitions.Enumerators.eLogging.Error,System.Threading.Thread.CurrentThread.Name);
				return false;
			}
		}
		/// <summary>
		/// calculate the slope of a vector
		/// </summary>
		/// <param name="vector"></param>
		/// <param name="result"></param>
		/// <returns></returns>
		public bool SlopVector(double[] vector,ref double result)
			
		{
			double slopNum = 0.00;
			double slopDum = 0.00;
			double sumSquere = 0.00;
			double sum = 0.00;
			double sumI = 0.00;
			double sumVector=0.00;

			int items = 0;
			try
			{
				for(int i=0;i<vector.Length;i++)
				{
					if(!double.IsNaN(vector[i]))
					{
						items++;
						slopNum += vector[i]*items;
						sumSquere += (double)items*items;
						sumI+= items;
						sumVector+= vector[i];
					}
				}
				sum = sumI * sumVector;
				if(items>0)
				{
					slopDum =  (items * slopNum - sum);
					// With exactly one valid value the denominator is zero, and the result is NaN
					// or infinity rather than an error.
					slopDum /= ((items * sumSquere) - (sumI * sumI));
					result =  slopDum;
				}
				else
				{
				
					// This sentinel marks "no valid values"; callers must test for it because the
					// method still returns true.
					result = -9999999.00; 
				}
				return true;
			}
			catch(Exception ex)
			{
				owner.myLogManager.AddLine2LogFile(ex.Message,this.GetType().Name,MethodBase.GetCurrentMethod().Name,(int)Definitions.Enumerators.eLogging.Error,System.Threading.Thread.CurrentThread.Name);
				return false;
			}
		}
		/// <summary>
		/// finds the maximum value in a vector
		/// </summary>
		/// <param name="vector"></param>
		/// <param name="result"></param>
		/// <returns></returns>
		public bool MaxVector(double[] vector,ref double result)
			
		{
			double max =double.MinValue;
			try
			{
				for(int i=0;i<vector.Length;i++)
				{
					// A comparison with NaN is always true here, but NaN never satisfies the
					// less-than check, so NaN entries are still skipped in effect. An empty vector
					// returns double.MinValue.
					if(vector[i] != double.NaN)
						if(max < vector[i])
						{
							max = vector[i];
						}
				}
				result = max;
				return true;
			}
			catch(Exception ex)
			{
				owner.myLogManager.AddLine2LogFile(ex.Message,this.GetType().Name,MethodBase.GetCurrentMethod().Name,(int)Definitions.Enumerators.eLogging.Error,System.Threading.Thread.CurrentThread.Name);
				return false;
			}
		}
		/// <summary>
		/// finds the minimum value in a vector
		/// </summary>
		/// <param name="vector"></param>
		/// <param name="result"></param>
		/// <returns></returns>
		public bool MinVector(double[] vector,ref double result)
			
		{
			double min =double.MaxValue;
			try
			{
				for(int i=0;i<vector.Length;i++)
				{
					// An empty or all-NaN vector returns double.MaxValue.
					if(vector[i] != double.NaN)
						if(min > vector[i])
						{
							min = vector[i];
						}
				}
				result = min;
				return true;
			}
			catch(Exception ex)
			{
				owner.myLogManager.AddLine2LogFile(ex.Message,this.GetType().Name,MethodBase.GetCurrentMethod().Name,(int)Definitions.Enumerators.eLogging.Error,System.Threading.Thread.CurrentThread.Name);
				return false;
			}
		}
		/// <summary>
		/// calculate a given quantile of a vector
		/// </summary>
		/// <param name="vector"></param>
		/// <param name="quantilelimit"></param>
		/// <param name="result"></param>
		/// <returns></returns>
		public bool QUANTILEVector(double[] vector,double quantilelimit,ref double result)
		{
			try
			{
				//Sort numbers using the already existing funciton
				Array.Sort(vector);
				// The index is truncated toward zero; with 10 values and 0.9 it picks the tenth
				// value. A limit of 1.0 indexes past the end, which is logged and returns false.
				int mid = (int)(vector.Length * quantilelimit);
				result = vector[mid];
				return true;
			}
			catch(Exception ex)
			{
				owner.myLogManager.AddLine2LogFile(ex.Message,this.GetType().Name,MethodBase.GetCurrentMethod().Name,(int)Definitions.Enumerators.eLogging.Error,System.Threading.Thread.CurrentThread.Name);
				return false;
			}
		}
		/// <summary>
		/// TOD = time of day. calculate the number of minutes passed from midknight.
		/// </summary>
		/// <param name="theDate"></param>
		/// <param name="result"></param>
		/// <returns></returns>
		public bool TOD(DateTime theDate, ref double result)
		{
			try
			{
				// Seconds are ignored; 13:45:59 gives 825.
				result = theDate.Hour*60 + theDate.Minute;
				return true;
			}
			catch(Exception ex)
			{
				owner.myLogManager.AddLine2LogFile(ex.Message,this.GetType().Name,MethodBase.GetCurrentMethod().Name,(int)Definitions.Enumerators.eLogging.Error,System.Threading.Thread.CurrentThread.Name);
				return false;
			}
		}
	}
}
