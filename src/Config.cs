using System;

namespace LockDownSvc
{
   /*************************************************************************************************/
   /// <summary>
   /// One user's daily allowance and the time counted against it. Date is when counting last
   /// advanced: SaveFor adds the time since Date to today's count and to this session's count, then
   /// sets Date to now, so moving Date forward leaves a span uncounted. Left and Elapsed include the
   /// span since Date. A new day starts a fresh daily count; a new session takes a new Config.
   /// </summary>
   public class Config
   {
      private const string s_limit = "Limit";
      private const string s_today = "Today";
      private const string s_date = "Date";

      private TimeSpan m_today = TimeSpan.Zero;
      private TimeSpan m_elapsed = TimeSpan.Zero;

      /***********************************************************************************************/
      /// <summary>
      /// A user nobody configured: a whole day's allowance, which is never used up.
      /// </summary>
      public Config()
      {
         User = WinFunc.ForegroundUser;
         Limit = TimeSpan.FromDays(1);
         Date = DateTime.Now;
      }

      /***********************************************************************************************/
      public string User { get; set; }
      public TimeSpan Limit { get; set; }
      public DateTime Date { get; set; }

      /***********************************************************************************************/
      /// <summary>Time counted in this session, which a reload goes on counting.</summary>
      public TimeSpan Elapsed
      {
         get { return m_elapsed + (DateTime.Now - Date); }
      }

      /***********************************************************************************************/
      /// <summary>The daily limit less the time counted today.</summary>
      public TimeSpan Left
      {
         get { return Limit - Today(DateTime.Now); }
      }

      /***********************************************************************************************/
      private TimeSpan Today(DateTime now)
      {
         // Counting that runs past midnight gives the new day only the part after midnight.
         if (Date < now.Date)
         {
            return now - now.Date;
         }
         return m_today + (now - Date);
      }

      /***********************************************************************************************/
      /// <summary>
      /// Reads the user's limit and today's count; this session's count goes on from Date. Returns
      /// false, changing nothing, when nothing is stored for the user.
      /// </summary>
      public bool LoadFor(string user, DataMgr dataMgr)
      {
         DataMgr userData = dataMgr.Clone().SetChild(user);
         string limit = userData.GetString(s_limit);
         if (limit == null)
         {
            return false;
         }
         DateTime now = DateTime.Now;
         DateTime saved = new DateTime(long.Parse(userData.GetString(s_date)));
         User = user;
         Limit = TimeSpan.Parse(limit);
         m_today = (saved.Date == now.Date) ? TimeSpan.Parse(userData.GetString(s_today)) : TimeSpan.Zero;
         m_elapsed += now - Date;
         Date = now;
         return true;
      }

      /***********************************************************************************************/
      public void SaveFor(string user, DataMgr dataMgr)
      {
         DateTime now = DateTime.Now;
         m_today = Today(now);
         m_elapsed += now - Date;
         Date = now;
         User = user;

         DataMgr userData = dataMgr.Clone().SetChild(user);
         userData.SetString(s_limit, Limit.ToString());
         userData.SetString(s_today, m_today.ToString());
         userData.SetString(s_date, Date.Ticks.ToString());
         userData.Apply();
      }

      /***********************************************************************************************/
      /// <summary>Five comma-separated fields, the last Elapsed (HistoryDlg reads it).</summary>
      public override string ToString()
      {
         return "User=" + User + ", Limit=" + Limit + ", Left=" + Left + ", Date=" + Date + ", Elapsed=" + Elapsed;
      }
   }
}
