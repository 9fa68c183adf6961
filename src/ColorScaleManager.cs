/*
 * Keeps a cached array of per-variable color and scale records read from the VarColorScale table
 * of the MindsetDetectorSystem database, and edits that table. The constructor fills the cache.
 * Each add, update or delete runs one parameterized statement on a new connection, closes it, then
 * reloads the whole cache, so VarColorScaleList follows the table after each change. getColorScale
 * reads the owner's model variables instead of the cache. Failures are logged through the owner's
 * log manager rather than thrown, and the add, update, delete, lookup and check methods report
 * them by returning false.
 */
using System;
using System.Drawing ;
using System.Data.SqlClient ; 
using System.Reflection;

namespace DetectorThinClient
{
	/// <summary>
	/// manage all variable colors
	/// </summary>
	public class ColorScaleManager
	{
		#region Private Member Variables
		private Program owner ;

		/// <summary>
		/// Set by openDBConnection to record whether its last Open call succeeded.
		/// </summary>
		private bool dbCoonectionOpen;
		/// <summary>
		/// Connection, command and reader are fields shared by all methods; each database call
		/// replaces them with new objects, so they hold only the latest call's state.
		/// </summary>
		private SqlConnection con;
		private SqlCommand com;
		private SqlDataReader dr;
		
		// the Chart Viewer panel given to the constructor
		private DralaLia.Panels.ChartsViewer cv ;

		/// <summary>
		/// Cache of VarColorScale rows, reassigned by every LoadColorsAndScales; after a complete
		/// load its length is the row count plus one, and the unfilled slot has a null VarName.
		/// </summary>
		public  Definitions.VarColorScale[] VarColorScaleList = new Definitions.VarColorScale[100];
		#endregion

		/// <summary>
		/// Loads the cache at once. If the query fails, LoadColorsAndScales logs it itself and
		/// VarColorScaleList keeps its initial 100 empty slots.
		/// </summary>
		public ColorScaleManager(Program obj , DralaLia.Panels.ChartsViewer _cv)
		{
			try
			{
				// owner is set first so the catch below can reach its log manager.
				owner = obj;
				cv = _cv ;

				this.LoadColorsAndScales();
			}
			catch(Exception ex)
			{
				owner.myLogManager.AddLine2LogFile(ex.Message,this.GetType().Name,MethodBase.GetCurrentMethod().Name,(int)(Definitions.Enumerators.eLogging.Error),System.Threading.Thread.CurrentThread.Name);
			}

		}
		/// <summary>
		/// load all variable colors from the system DB
		/// </summary>
		public void LoadColorsAndScales()
		{
			string mySQLWords;
			int inx = 0;
			try
			{
				this.openDBConnection();
				mySQLWords = "Select * from VarColorScale with(nolock)";
				com = new SqlCommand(mySQLWords,con);
				dr = com.ExecuteReader() ;
				// A new array is taken for each load, so rows from an earlier load never remain.
				VarColorScaleList = new Definitions.VarColorScale[100];
				if(dr!=null)
				{
					while(dr.Read())
					{
						// The columns are cast directly, so a database NULL in any of them throws
						// and ends the load with the rows read so far, without the final trim.
						VarColorScaleList[inx].VarName =(String)dr["VarName"];
						VarColorScaleList[inx].VarColor = (String) dr["VarColor"];
						VarColorScaleList[inx].MinValue =(Double)dr["MinScale"];
						VarColorScaleList[inx].MaxValue = (Double) dr["MaxScale"];
						inx++;
						// Keeps at least one spare slot ahead of the write index: with the initial
						// 100 slots, the 99th row makes inx 99, which is above 98, so the array
						// grows to 199.
						if(inx > VarColorScaleList.Length-2)
						{
							Array.Resize(ref VarColorScaleList,inx+100);
						}
					}
				}
				// When a read throws, the reader and the connection are closed in the finally
				// block instead.
				dr.Close();
				con.Close() ;
				// Trims to the row count plus one; for 3 rows the length becomes 4 and the last
				// slot stays empty.
				Array.Resize(ref VarColorScaleList,inx+1);
			}
			catch(Exception ex)
			{
				owner.myLogManager.AddLine2LogFile(ex.Message,this.GetType().Name,MethodBase.GetCurrentMethod().Name,(int)(Definitions.Enumerators.eLogging.Error),System.Threading.Thread.CurrentThread.Name);

			}
			finally
			{
				if(dr!=null) dr.Close();
				if(con!=null) con.Close();
			}
			
		}
		/// <summary>
		/// add a new variable to the variables color file
		/// </summary>
		/// <param name="varName"></param>
		/// <param name="VarColor"></param>
		/// <param name="minVlaue"></param>
		/// <param name="maxValue"></param>
		/// <returns></returns>
		public bool AddColorScale(string varName ,Color VarColor , double minVlaue,double maxValue)
		{
			string mySQLWords = "";
			try
			{
				this.openDBConnection();
				// The color is stored as six upper-case hex digits in R, G, B order without alpha;
				// R 255, G 128, B 0 gives FF8000.
				string c = VarColor.R.ToString("X2")+VarColor.G.ToString("X2")+VarColor.B.ToString("X2");
				mySQLWords = "insert into VarColorScale (VarName,VarColor,MinScale,MaxScale) values (";
				mySQLWords += "@VarName,";
				mySQLWords += "@VarColor," ;
				mySQLWords += "@MinScale,";
				mySQLWords += "@MaxScale)";
				com = new SqlCommand(mySQLWords,con);
				// A null name is sent as an empty string.
				com.Parameters.AddWithValue("@VarName",varName ?? "");
				com.Parameters.AddWithValue("@VarColor",c);
				com.Parameters.AddWithValue("@MinScale",minVlaue);
				com.Parameters.AddWithValue("@MaxScale",maxValue);
				com.ExecuteNonQuery();
				// The reload opens its own connection, so this one is closed first. A reload
				// failure is logged inside LoadColorsAndScales and does not change the true
				// result.
				con.Close() ;
				this.LoadColorsAndScales();
				return true;
			}
			catch(Exception ex)
			{
				owner.myLogManager.AddLine2LogFile(ex.Message,this.GetType().Name,MethodBase.GetCurrentMethod().Name,(int)(Definitions.Enumerators.eLogging.Error),System.Threading.Thread.CurrentThread.Name);
				return false;
			}
			
		}
		/// <summary>
		/// update variable color
		/// </summary>
		/// <param name="varName"></param>
		/// <param name="VarColor"></param>
		/// <param name="minVlaue"></param>
		/// <param name="maxValue"></param>
		/// <returns></returns>
		public bool UpdateColorScale(string varName ,Color VarColor , double minVlaue,double maxValue)
		{
			string mySQLWords = "";
			try
			{
				this.openDBConnection();
				string c = VarColor.R.ToString("X2")+VarColor.G.ToString("X2")+VarColor.B.ToString("X2");
				mySQLWords = "update VarColorScale set ";
				mySQLWords += " VarColor = @VarColor,";
				mySQLWords += " MinScale = @MinScale," ;
				mySQLWords += " MaxScale = @MaxScale";
				mySQLWords += " where VarName = @VarName";
				com = new SqlCommand(mySQLWords,con);
				com.Parameters.AddWithValue("@VarColor",c);
				com.Parameters.AddWithValue("@MinScale",minVlaue);
				com.Parameters.AddWithValue("@MaxScale",maxValue);
				com.Parameters.AddWithValue("@VarName",varName ?? "");
				// The affected-row count is not checked, so updating a name that is not in the
				// table still returns true; every row with that name is updated.
				com.ExecuteNonQuery();
				con.Close() ;
				this.LoadColorsAndScales();
				return true;
			}
			catch(Exception ex)
			{
				owner.myLogManager.AddLine2LogFile(ex.Message,this.GetType().Name,MethodBase.GetCurrentMethod().Name,(int)(Definitions.Enumerators.eLogging.Error),System.Threading.Thread.CurrentThread.Name);
				return false;
			}
		}
		/// <summary>
		/// delete a variable from the colors table
		/// </summary>
		/// <param name="varName"></param>
		/// <returns></returns>
		public bool DeleteColorScale(string varName)
		{
			string mySQLWords = "";
			try
			{
				this.openDBConnection();
				mySQLWords = "delete from VarColorScale  " ;
				mySQLWords += " where VarName = @VarName";
				com = new SqlCommand(mySQLWords,con);
				com.Parameters.AddWithValue("@VarName",varName ?? "");
				// Removes every row with this name; a name with no match also returns true.
				com.ExecuteNonQuery();
				con.Close() ;
				this.LoadColorsAndScales();
				return true;
			}
			catch(Exception ex)
			{
				owner.myLogManager.AddLine2LogFile(ex.Message,this.GetType().Name,MethodBase.GetCurrentMethod().Name,(int)(Definitions.Enumerators.eLogging.Error),System.Threading.Thread.CurrentThread.Name);
				return false;
			}
		}
		/// <summary>
		/// find the color of a variable
		/// </summary>
		/// <param name="modelIndex"></param>
		/// <param name="varName"></param>
		/// <param name="color"></param>
		/// <param name="minVlaue"></param>
		/// <param name="maxValue"></param>
		/// <returns></returns>
		public bool getColorScale(int modelIndex,string varName ,ref Color  color, ref double minVlaue,ref double maxValue)
		{
			
			try
			{
				// The first variable of the model whose Name equals varName exactly supplies
				// Chart_Color, ValidLow and ValidHigh. With no match the ref arguments keep their
				// values and false is returned; an invalid modelIndex throws, is logged and also
				// returns false.
				for(int inx=0;inx<owner.myDataRepository.Models[modelIndex].Variables.Length;inx++)
				{
					if(owner.myDataRepository.Models[modelIndex].Variables[inx].Name!=null && owner.myDataRepository.Models[modelIndex].Variables[inx].Name.Equals(varName))
					{
						color = owner.myDataRepository.Models[modelIndex].Variables[inx].Chart_Color;
						minVlaue = owner.myDataRepository.Models[modelIndex].Variables[inx].ValidLow;
						maxValue = owner.myDataRepository.Models[modelIndex].Variables[inx].ValidHigh;
						return true ;
					}
				}
				return false;

			}
			catch(Exception ex)
			{
				owner.myLogManager.AddLine2LogFile(ex.Message,this.GetType().Name,MethodBase.GetCurrentMethod().Name,(int)(Definitions.Enumerators.eLogging.Error),System.Threading.Thread.CurrentThread.Name);
				return false;
			}
		}
		/// <summary>
		/// check if there is alreay a color for an input variable
		/// </summary>
		/// <param name="varName"></param>
		/// <returns></returns>
		public bool checkColor(string varName)
		{
			
			try
			{
				// Searches only the cached list, not the table, with a case-sensitive comparison;
				// the null check skips the empty trailing slot left by each load.
				for(int inx=0;inx<this.VarColorScaleList.Length;inx++)
				{
					if(this.VarColorScaleList[inx].VarName!=null && this.VarColorScaleList[inx].VarName.Equals(varName))
					{
						return true ;
					}
				}
				return false;

			}
			catch(Exception ex)
			{
				owner.myLogManager.AddLine2LogFile(ex.Message,this.GetType().Name,MethodBase.GetCurrentMethod().Name,(int)(Definitions.Enumerators.eLogging.Error),System.Threading.Thread.CurrentThread.Name);
				return false;
			}
		}
		#region Private Methods
		/// <summary>
		/// connect to the system database
		/// </summary>
		/// <returns></returns>
		private void openDBConnection()
		{
			try
			{
				// The server name is trimmed; the user name and password go through
				// SqlConnectionStringBuilder, so characters such as semicolons in them are quoted
				// rather than read as further keys.
				this.con = new SqlConnection("Server = " + owner.myDBManager.ServerName.Trim() + "; Initial Catalog =MindsetDetectorSystem;" + new SqlConnectionStringBuilder { UserID = owner.myDBManager.UserName, Password = owner.myDBManager.Password }.ConnectionString);
				this.con.Open() ;
				this.dbCoonectionOpen = true ;
				return ;
			}
			catch(Exception ex)
			{
				// Callers do not check the result, so their next command on con throws and is
				// logged by their own catch.
				owner.myLogManager.AddLine2LogFile(ex.Message,this.GetType().Name,MethodBase.GetCurrentMethod().Name,(int)(Definitions.Enumerators.eLogging.Error),System.Threading.Thread.CurrentThread.Name);
				dbCoonectionOpen = false ;
				return ;
			}
		}
		#endregion
	}
}
