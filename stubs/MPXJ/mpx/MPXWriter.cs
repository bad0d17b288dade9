// Stand-in for the project-file library's MPXWriter: writes a ProjectFile as an MPX 4.0 text file (numbered comma-separated records: settings, calendars, project header, tasks).
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace net.sf.mpxj.mpx
{
    public class MPXWriter
    {
        /// <summary>Dates are written year-month-day, as record 12 declares (date order 2, separator -, format 20).</summary>
        const string DATE_FORMAT = "yyyy-MM-dd";

        /// <summary>
        /// Task fields written, by their MPX names and numbers: ID, Unique ID, Name, WBS,
        /// Outline Level, Outline Number, Start, Duration, Constraint Type.
        /// </summary>
        static readonly string[] TASK_FIELD_NAMES = { "ID", "Unique ID", "Name", "WBS", "Outline Level", "Outline Number", "Start", "Duration", "Constraint Type" };
        static readonly int[] TASK_FIELD_NUMBERS = { 90, 98, 1, 2, 3, 99, 50, 40, 91 };

        /// <summary>
        /// Writes the project to the file, replacing it. Tasks follow the outline: each task is
        /// followed by its children, as MPX readers rebuild the nesting from record order and
        /// outline level. Text is written in code page 1252 (ANSI), each record ending in CR LF.
        /// </summary>
        public void write(ProjectFile projectFile, java.io.File file)
        {
            List<string> records = new List<string>();
            records.Add(Record("MPX", "MPXWriter", "4.0", "ANSI"));
            // Currency: symbol, placed before the amount, 2 digits, thousands and decimal separators.
            records.Add(Record("10", "$", "0", "2", ",", "."));
            // Defaults: duration in days, fixed duration type, work in hours, 8 hours a day,
            // 40 a week, standard and overtime rates, task status updates resources, no split.
            records.Add(Record("11", "2", "0", "1", "8", "40", "$0.00/h", "$0.00/h", "1", "0"));
            // Date and time: year-month-day, 24-hour clock, default start 480 minutes (08:00),
            // separators, am and pm text, date format 20 (4-digit year) in tables and bars.
            records.Add(Record("12", "2", "1", "480", "-", ":", "am", "pm", "20", "20"));

            foreach (ProjectCalendar calendar in projectFile.Calendars)
            {
                List<string> days = new List<string>();
                days.Add("20");
                days.Add(calendar.Name);
                for (int day = 0; day < 7; day++)
                    days.Add(calendar.IsWorking(day) ? "1" : "0");
                records.Add(Record(days.ToArray()));
                for (int day = 0; day < 7; day++)
                {
                    List<string> hours = new List<string>();
                    hours.Add("25");
                    hours.Add((day + 1).ToString(CultureInfo.InvariantCulture));
                    if (calendar.IsWorking(day))
                        hours.AddRange(calendar.Hours[day]);
                    records.Add(Record(hours.ToArray()));
                }
            }

            // Project header: name, company, manager, calendar, start date, finish date,
            // scheduled from the start (0).
            ProjectHeader header = projectFile.getProjectHeader();
            records.Add(Record("30", "", "", "", projectFile.Calendars.Count > 0 ? projectFile.Calendars[0].Name : "", Date(header.StartDate), "", "0"));

            List<string> names = new List<string>();
            names.Add("60");
            names.AddRange(TASK_FIELD_NAMES);
            records.Add(Record(names.ToArray()));
            List<string> numbers = new List<string>();
            numbers.Add("61");
            foreach (int number in TASK_FIELD_NUMBERS)
                numbers.Add(number.ToString(CultureInfo.InvariantCulture));
            records.Add(Record(numbers.ToArray()));

            AddTasks(records, projectFile.ChildTasks);

            using (StreamWriter writer = new StreamWriter(file.Path, false, Encoding.GetEncoding(1252)))
            {
                foreach (string record in records)
                {
                    writer.Write(record);
                    writer.Write("\r\n");
                }
            }
        }

        static void AddTasks(List<string> records, List<Task> tasks)
        {
            foreach (Task task in tasks)
            {
                records.Add(Record("70",
                    Number(task.ID),
                    Number(task.UniqueID),
                    task.Name ?? "",
                    task.WBS ?? "",
                    Number(task.OutlineLevel),
                    task.OutlineNumber ?? "",
                    Date(task.Start),
                    Duration(task.Duration),
                    Constraint(task.ConstraintType)));
                AddTasks(records, task.ChildTasks);
            }
        }

        /// <summary>
        /// Joins the fields with commas. A field holding a comma, a quote or a line break is put
        /// in quotes, with its quotes doubled; line breaks become spaces, as a record is one line.
        /// </summary>
        static string Record(params string[] fields)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < fields.Length; i++)
            {
                if (i > 0)
                    sb.Append(',');
                string field = fields[i].Replace("\r\n", " ").Replace('\r', ' ').Replace('\n', ' ');
                if (field.IndexOf(',') >= 0 || field.IndexOf('"') >= 0)
                    sb.Append('"').Append(field.Replace("\"", "\"\"")).Append('"');
                else
                    sb.Append(field);
            }
            return sb.ToString();
        }

        static string Number(int? value)
        {
            return value.HasValue ? value.Value.ToString(CultureInfo.InvariantCulture) : "";
        }

        static string Date(java.util.Date date)
        {
            return date == null ? "" : date.Value.ToString(DATE_FORMAT, CultureInfo.InvariantCulture);
        }

        /// <summary>An amount and its unit letter, such as 0d or 1.5d.</summary>
        static string Duration(Duration duration)
        {
            if (duration == null)
                return "";
            string units;
            switch (duration.Units)
            {
                case TimeUnit.DAYS:
                    units = "d";
                    break;
                default:
                    throw new System.ArgumentException("Unknown time unit " + duration.Units);
            }
            return duration.Amount.ToString("0.##", CultureInfo.InvariantCulture) + units;
        }

        static string Constraint(ConstraintType? type)
        {
            if (!type.HasValue)
                return "";
            switch (type.Value)
            {
                case ConstraintType.MUST_START_ON:
                    return "Must Start On";
                default:
                    throw new System.ArgumentException("Unknown constraint type " + type.Value);
            }
        }
    }
}
