/*
 * Restyles an ASP.NET Calendar so that its look comes from stylesheet classes. Each style block is
 * reset and then given a CSS class, except the navigation and other-month styles, which get fixed
 * gray and silver text colors.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Drawing;

namespace BeldeRen.Utils
{
	public class CalendarFormat
	{
		static CalendarFormat()
		{
		}

		public static void ApplyFormat(Page Page, Calendar calendar)
		{
			// Reset clears any style set in markup or earlier, so only the class assigned next
			// applies.
			calendar.ControlStyle.Reset();
			calendar.CssClass = "Calendar";

			// Title Style
			calendar.TitleStyle.Reset();
			calendar.TitleStyle.CssClass = "CalendarTitleStyle";

			// Day Header Style
			calendar.DayHeaderStyle.Reset();
			calendar.DayHeaderStyle.CssClass = "CalendarDayHeader";

			// Selected Day Style
			calendar.SelectedDayStyle.Reset();
			calendar.SelectedDayStyle.CssClass = "CalendarSelectedDay";

			// Today Style
			calendar.TodayDayStyle.Reset();
			calendar.TodayDayStyle.CssClass = "CalendarTodayDay";

			// Next/Prev Style
			calendar.NextPrevStyle.Reset();
			calendar.NextPrevStyle.ForeColor = Color.Gray;

			// Other Month Day Style
			calendar.OtherMonthDayStyle.Reset();
			calendar.OtherMonthDayStyle.ForeColor = Color.Silver;
		}
	}
}
