/*
 * Shows an alarms report in a docked web browser. When the form loads, it asks each model's
 * database for its newest event with status 1 or 2 and turns every Alarm element in that event's
 * XML details into an HTML table row. It then writes the page to a fixed file under
 * C:\DetectorThinClient\Alarms and points the browser at that file. Database connections are taken
 * from the owner's DB manager by index and handed back through FreeDBConn.
 */
using System;
using System.IO;
using System.Net;
using System.Data.SqlClient ;
using System.Windows.Forms;
using System.Reflection;
using System.Xml;


namespace DetectorThinClient
{
    /// <summary>
    /// A Form to display application errors
    /// </summary>
    public class frmErrorsCenter : System.Windows.Forms.Form
	{
		private System.Windows.Forms.WebBrowser webBrowser1;
		private System.ComponentModel.IContainer components;
		private Program owner ;

		public frmErrorsCenter(Program obj )
		{
			owner = obj;
			InitializeComponent();
		}

		/// <summary>
		/// Load event - builds the report and displays it
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void frmErrorsCenter_Load(object sender, System.EventArgs e)
		{
			// File.Delete does nothing when the file is absent, but throws when the Alarms folder
			// does not exist.
			File.Delete("C:\\DetectorThinClient\\Alarms\\Report.html");
			Cursor.Current = Cursors.WaitCursor;
			reportCurrentEvents();

			webBrowser1.ScriptErrorsSuppressed = true;
			HtmlDocument doc = webBrowser1.Document;
			// The browser loads the file just written by reportCurrentEvents, not the returned
			// string.
			webBrowser1.Navigate("C:\\DetectorThinClient\\Alarms\\Report.html");
			webBrowser1.Refresh();

		}
		/// <summary>
		/// Construct an HTML page to show the errors
		/// </summary>
		/// <returns>the HTML doc as a string</returns>
		public string reportCurrentEvents()
		{
			string mySQLWords="";
			int DbIndex = -1;
			string reportFileName = "C:\\DetectorThinClient\\Alarms\\Report.html";
			SqlDataReader myDataReader=null;
			string colorBody = "";
			string finalReport = "";
			frmProgressIndicator  frmProgress = new frmProgressIndicator();

			try
			{
				finalReport = "<html>" ;
				finalReport += "<header></header><body>" ;
				finalReport += "<table border = 1>" ;
				finalReport += "<tr>" ;
				finalReport += "<th>Model</th>" ;
				finalReport += "<th>Severity</th>" ;
				finalReport += "<th>AlarmType</th>" ;
				finalReport += "<th>AlarmKey</th>" ;
				finalReport += "<th>StartTime</th>" ;
				finalReport += "<th>TriggerTime</th>" ;
				finalReport += "<th>Description</th>" ;
				finalReport += "</tr>" ;

				frmProgress.Show();
				// The upper limit is one more than the model count while the value is set to the
				// model index, so the bar stays short of its end during the loop.
				frmProgress.SetProgressBarLimits(0,owner.myDataRepository.Models.Length+1);
				for(int modelNum=0;modelNum<owner.myDataRepository.Models.Length;modelNum++)
				{
					// Models with no name, or whose database the DB manager reports as missing,
					// are skipped without touching the current connection.
					if(owner.myDataRepository.Models[modelNum].Name==null ||
						!owner.myDBManager.DBExists(owner.myDataRepository.Models[modelNum].Name))
					{
						continue;
					}
					frmProgress.SetProgressBarValue(modelNum,owner.myDataRepository.Models[modelNum].Name);
					// A single index variable is reused for every model; the previous connection is
					// freed before taking the next, and the last one is freed after the loop.
					if(DbIndex!=-1)
					{
						owner.myDBManager.FreeDBConn(DbIndex );
					}
					DbIndex = owner.myDBManager.GetFreeDBConn("ErrorsFindser",owner.myDataRepository.Models[modelNum].Name);
					if(DbIndex==-1)
					{
						owner.myLogManager.AddLine2LogFile("Unable to get free DB connection for model "+owner.myDataRepository.Models[modelNum].Name,this.GetType().Name,MethodBase.GetCurrentMethod().Name,(int)(Definitions.Enumerators.eLogging.Error),System.Threading.Thread.CurrentThread.Name);
					}

					// Retrieve latest Model Event
					mySQLWords = "SELECT top 1 * from ModelEvents with(nolock) where EventStatus = 1 or EventStatus = 2 order by PendingTimeStamp desc ";
					// Only the single newest matching event by PendingTimeStamp is read for each
					// model, so the while loop below runs at most once.
					if( owner.myDBManager.GetDataReader(mySQLWords,DbIndex ,ref myDataReader) )
					{
						if(myDataReader.HasRows)
						{
							// Read event details - if exist
							while (myDataReader.Read()) 
							{
								XmlDocument xmlDoc = new XmlDocument();
								// With no resolver, loading the XML does not fetch external DTDs
								// or entities.
								xmlDoc.XmlResolver = null;
								xmlDoc.LoadXml (myDataReader["EventDetails"].ToString());
								// Severities 0 to 3 set the row background. Any other value leaves
								// colorBody unchanged, and because colorBody is declared outside
								// the loop that can be the color from an earlier model.
								if(myDataReader["EventSeverity"]!=null)
								{
									switch(myDataReader["EventSeverity"].ToString())
									{
										case "0": colorBody = "";break;
										case "1": colorBody = "bgcolor = '#FFFF80'";break;
										case "2": colorBody = "bgcolor = '#FF8040'";break;
										case "3": colorBody = "bgcolor = '#FF8000'";break;
									}
								}
							
								// Each Alarm element directly under the EventDetails root becomes
								// one row; an event with none adds nothing.
								XmlNodeList nodeList = xmlDoc.SelectNodes("EventDetails/Alarm");
								foreach(XmlNode node in nodeList)
								{
									finalReport += "<tr>";
									finalReport += "<td  "+colorBody+">"+WebUtility.HtmlEncode(owner.myDataRepository.Models[modelNum].Name)+"</td>";
									finalReport += "<td  "+colorBody+">"+WebUtility.HtmlEncode(myDataReader["EventSeverity"].ToString())+"</td>";

									// Cells follow the order of the child elements in the XML, not
									// the header order, and only the five listed names produce a
									// cell. A missing or reordered child therefore shifts that
									// row's columns. Every value is HTML-encoded first.
									foreach(XmlNode xmlsingleNode in node.ChildNodes)
									{
										if(xmlsingleNode.Name.Equals("AlarmTypeKey"))
										{
											finalReport += "<td "+colorBody+">"+WebUtility.HtmlEncode(xmlsingleNode.InnerText.Trim())+"</td>";
										}
		
										if(xmlsingleNode.Name.Equals("Key"))
										{
											finalReport += "<td "+colorBody+">"+WebUtility.HtmlEncode(xmlsingleNode.InnerText.Trim())+"</td>";
										}
		
										if(xmlsingleNode.Name.Equals("StartTimeStamp"))
										{
											finalReport += "<td "+colorBody+">"+WebUtility.HtmlEncode(xmlsingleNode.InnerText.Trim())+"</td>";
										}
		
										if(xmlsingleNode.Name.Equals("TriggerTimeStamp"))
										{
											finalReport += "<td "+colorBody+">"+WebUtility.HtmlEncode(xmlsingleNode.InnerText.Trim())+"</td>";
										}

										if(xmlsingleNode.Name.Equals("Description"))
										{
											finalReport += "<td "+colorBody+">"+WebUtility.HtmlEncode(xmlsingleNode.InnerText.Trim())+"</td>";
										}
									}
									finalReport += "</tr>";
								}
							}
						}
					}
				}
				frmProgress.Dispose();
			}
			catch(Exception er)
			{
				// The error is logged, and the partial report is still closed and written below.
				owner.myLogManager.AddLine2LogFile("Heart beat is not configured correctly."+er.Message,GetType().Name,MethodBase.GetCurrentMethod().Name,(int)(Definitions.Enumerators.eLogging.Exceptions),System.Threading.Thread.CurrentThread.Name);
			}
			
			// Finish HTML doc
			finalReport += "</table>";
			finalReport += "</body>";
			finalReport += "</html>";
			// Overwrites the report file with the page, also after an error; the same string is
			// returned.
			File.WriteAllText(reportFileName,finalReport);
			// Frees the connection taken for the last model processed.
			owner.myDBManager.FreeDBConn(DbIndex );
			return finalReport;
		}
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Designer layout: the browser fills the form, and the Load handler that builds the report
		/// is wired here.
		/// </summary>
		private void InitializeComponent()
		{
			this.webBrowser1 = new System.Windows.Forms.WebBrowser();
			this.SuspendLayout();
			// 
			// webBrowser1
			// 
			this.webBrowser1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.webBrowser1.Location = new System.Drawing.Point(0, 0);
			this.webBrowser1.MinimumSize = new System.Drawing.Size(20, 20);
			this.webBrowser1.Name = "webBrowser1";
			this.webBrowser1.Size = new System.Drawing.Size(1070, 597);
			this.webBrowser1.TabIndex = 0;
			// 
			// frmErrorsCenter
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(1070, 597);
			this.Controls.Add(this.webBrowser1);
			this.Name = "frmErrorsCenter";
			this.Text = "Alarms Center";
			this.Load += new System.EventHandler(this.frmErrorsCenter_Load);
			this.ResumeLayout(false);

		}
		#endregion

	}
}
