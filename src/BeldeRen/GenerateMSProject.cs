/*
 * Builds a Microsoft Project MPX schedule for one project and returns the file as bytes.
 * GetProjectFile sets up an MPXJ ProjectFile with automatic numbering and adds a zero-length
 * "Contract Awarded" task on the award date, or on Globals.TimeZoneOffSet when the project has no
 * award date. It then walks the project's documents, each document's headings and the awarded
 * vendor's accepted responses, and calls AddSubTask to hang delivery and commissioning milestones
 * under one task per qualifying document. The result goes through MPXWriter into a uniquely named
 * temp file, which is read back into a byte array and deleted. The other private methods each
 * return a block of Microsoft Project XML text, either fixed or built in a loop.
 */
using System;
using System.Text;
using System.IO;
using System.Xml.XPath;
using BeldeRen.Utils;

namespace BeldeRen
{
	/// <summary>
	/// Holds no fields, so every call to GetProjectFile builds its own writer, ProjectFile and
	/// tasks, and separate calls share nothing but the temp folder.
	/// </summary>
	public class GenerateMSProject
	{
		/// <summary>
		/// Generate MS Schedule MPX file
		/// </summary>
		/// <param name="iProjectID">Project ID</param>
		/// <returns></returns>
		public static byte [] GetProjectFile(int iProjectID, int iUserContextID)
		{
			// The writer is needed only at the end, after every task has been added to
			// project_file; creating it here has no effect on the tasks.
			net.sf.mpxj.mpx.MPXWriter writer = new net.sf.mpxj.mpx.MPXWriter();
            // Every date crosses from a .NET DateTime to a Java date by formatting it with this
            // pattern and parsing the text back. That drops the time of day, so a value at 14:30
            // becomes midnight of the same day. It also needs the month abbreviation written by
            // the current .NET culture to be one the Java default locale accepts, otherwise parse
            // throws ParseException.
            java.text.DateFormat data_format = new java.text.SimpleDateFormat("dd MMM yyyy");

			net.sf.mpxj.ProjectFile project_file = new net.sf.mpxj.ProjectFile();
			// With automatic IDs and unique IDs on, MPXJ numbers each task as addTask creates it,
			// so no code here sets a task ID.
			project_file.setAutoTaskID(true);
			project_file.setAutoTaskUniqueID(true);
			project_file.setAutoTaskID(true);
			project_file.setAutoTaskUniqueID(true);
			
			// Resource numbering is switched on in the same way, although this method adds no
			// resources itself.
			project_file.setAutoResourceID(true);
			project_file.setAutoResourceUniqueID(true);

			// Automatic outline level, outline number and WBS let the nesting made by calling
			// addTask on a parent task set those fields without further code.
			project_file.setAutoOutlineLevel(true);
			project_file.setAutoOutlineNumber(true);
			project_file.setAutoWBS(true);

			// The default base calendar is added before any task exists, so the file has a
			// calendar when tasks are created and written.
			project_file.setAutoCalendarUniqueID(true);
			project_file.addDefaultBaseCalendar();

			// The header start date uses the same source as the first task below, so the project
			// and its "Contract Awarded" task begin on the same day.
			net.sf.mpxj.ProjectHeader project_header = project_file.getProjectHeader();
			// DateTime.MinValue stands for "no award date". In that case Globals.TimeZoneOffSet
			// supplies the date, and only its day part survives the format-and-parse round trip.
			if( Project.GetAwardedDate(iProjectID) != DateTime.MinValue )
			{
				project_header.setStartDate( data_format.parse( Project.GetAwardedDate(iProjectID).ToString("dd MMM yyyy") ) );
			}
			else{
				project_header.setStartDate( data_format.parse( Globals.TimeZoneOffSet.ToString("dd MMM yyyy") ) );
			}
			
			// Added first, so with automatic IDs this becomes the first top-level task, ahead of
			// every document task.
			net.sf.mpxj.Task task = project_file.addTask();
			task.setName("Contract Awarded");
			if( Project.GetAwardedDate(iProjectID) != DateTime.MinValue )
			{
				task.setStart( data_format.parse( Project.GetAwardedDate(iProjectID).ToString("dd MMM yyyy") ) );
			}
			else{
				task.setStart( data_format.parse( Globals.TimeZoneOffSet.ToString("dd MMM yyyy") ) );
			}
			// MUST_START_ON pins the task to the start date set just above, so schedule
			// recalculation cannot move it.
			task.setConstraintType( net.sf.mpxj.ConstraintType.MUST_START_ON);
			// A duration of zero days makes this a point in time rather than a span. AddSubTask
			// sets up each delivery and commissioning entry the same way.
			task.setDuration( net.sf.mpxj.Duration.getInstance(0, net.sf.mpxj.TimeUnit.DAYS) );
			
			//retrieve all document under the project
			Documents   documents = new Documents(iProjectID, iUserContextID, true);
			// The awarded vendor's ID is fetched once, outside the loops, and the same value is
			// passed to every heading's Responses query.
			int iVendorID = Project.GetAwardedVendorID(iProjectID);		//Winner and his/her sub-vendor
			// Documents are visited in the order the Documents collection yields them, and each
			// qualifying one becomes its own top-level task in that order.
			foreach(Document document in documents)
			{
                // Both tests must pass: the user context needs VISIBLE permission on the document,
                // and the document must report delivery items. A document that fails either test
                // adds nothing to the file.
                if (RoleManager.IsEnable(iUserContextID, document.ID, Permisson.VISIBLE) == true && document.HasDeliveryItems)
                {
					// The document task is created before any heading or response is checked. A
					// document whose responses are all unaccepted or undated therefore still
					// appears, with no sub-tasks under it.
					net.sf.mpxj.Task document_task = project_file.addTask();
					document_task.setName(string.Format("Delivery items for {0}", document.Name ));

					//Retrieve each header/sub-level header
					Headings headings = new Headings(document, true, true);
					// Each heading gets its own Responses query, but all milestones land directly
					// under the document task, so the output has no heading level.
					foreach(Heading heading in headings)
					{
						// The query combines the project, this heading, the awarded vendor and the
						// user context. An empty result simply adds no milestones for this
						// heading.
						Responses responses = new Responses(iProjectID, heading.ID, iVendorID, true, iUserContextID);
						// Only responses with Accept greater than zero contribute. Within those,
						// the two dates are checked separately, so one response adds none, one or
						// two milestones. For example, a response with a delivery date but a
						// MinValue commissioning date adds only the delivery entry.
						foreach(Response response in responses)
						{
                            //dates only on accepted responses
                            if (response.Accept > 0)
                            {
                                //Add task for delivery date
                                if (response.PromDate != DateTime.MinValue)
                                {
                                    // The name carries only the heading name. Two accepted
                                    // responses under the same heading therefore give two
                                    // sub-tasks with identical names, told apart only by their
                                    // auto-assigned IDs.
                                    AddSubTask(document_task,
                                        string.Format("Delivery for {0}", heading.Name),
                                            response.PromDate);
                                }
                                //Add task for commissioning date
                                if (response.PromComDate != DateTime.MinValue)
                                {
                                    // Built the same way as the delivery entry, from PromComDate.
                                    // When both dates are set, it follows the delivery entry for
                                    // the same response.
                                    AddSubTask(document_task,
                                        string.Format("Commissioning for {0}", heading.Name),
                                            response.PromComDate);
                                }
                            }
						}
					}
				}
			}

			//Create the MPX file
			// GetTempPath ends with a separator, so the name joins directly, giving ~ followed by
			// a new Guid's 32 hex digits and .tmp inside the temp folder, one name per call.
			java.io.File out_file = new java.io.File( string.Format("{0}~{1}.tmp", System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N")));
			// Writes the whole task tree to the temp path. The path is unique per call, so
			// concurrent calls do not overwrite each other's output.
			writer.write(project_file, out_file);

			//Populate the filestream 
			java.io.FileInputStream java_file = new java.io.FileInputStream(out_file);
			// The buffer is sized to the written file's length. The cast to int assumes the file
			// is smaller than int.MaxValue bytes.
			byte[] buffer = new byte[(int)out_file.length()];
			// A single read call fills the buffer from the start of the file.
			java_file.read(buffer);
			// The stream is closed before the delete below, so the file is no longer held open
			// when it is removed.
			java_file.close();

			//Delete the temporagy out_file when finish
			out_file.delete();

			// The returned array is the complete MPX file content. The temp file has already been
			// deleted, so the bytes are the only copy.
			return buffer;
		
		}

        /// <summary>
        /// Returns an Assignments element holding nine Assignment children. Each child has its UID
        /// and TaskUID set to the loop counter, every cost and variance set to 0, every work
        /// duration set to PT0H0M0S, and Milestone set to 1. Only CreationDate varies between
        /// calls.
        /// </summary>
        private static string GetAssignments(int iProjectID)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("<Assignments>");

            // The counter runs from 1 while it is below 10, giving exactly nine entries with UIDs
            // 1 through 9.
            for (int i = 1; i < 10;i++ )
            {
                sb.AppendFormat("<Assignment>\n");
                sb.AppendFormat("<UID>{0}</UID>\n", i);
                sb.AppendFormat("<TaskUID>{0}</TaskUID>\n", i);
                sb.AppendFormat("<ResourceUID>-65535</ResourceUID>\n");
                sb.AppendFormat("<PercentWorkComplete>0</PercentWorkComplete>\n");
                sb.AppendFormat("<ActualCost>0</ActualCost>\n");
                sb.AppendFormat("<ActualOvertimeCost>0</ActualOvertimeCost>\n");
                // PT0H0M0S is an ISO 8601 duration of zero hours, minutes and seconds. The same
                // value fills each work field in this block.
                sb.AppendFormat("<ActualOvertimeWork>PT0H0M0S</ActualOvertimeWork>\n");
                sb.AppendFormat("<ActualWork>PT0H0M0S</ActualWork>\n");
                sb.AppendFormat("<ACWP>0</ACWP>\n");
                sb.AppendFormat("<Confirmed>0</Confirmed>\n");
                sb.AppendFormat("<Cost>0</Cost>\n");
                sb.AppendFormat("<CostRateTable>0</CostRateTable>\n");
                sb.AppendFormat("<CostVariance>0</CostVariance>\n");
                sb.AppendFormat("<CV>0</CV>\n");
                sb.AppendFormat("<Delay>0</Delay>\n");
                sb.AppendFormat("<Finish>2010-02-23T08:00:00</Finish>\n");
                sb.AppendFormat("<FinishVariance>0</FinishVariance>\n");
                sb.AppendFormat("<WorkVariance>0</WorkVariance>\n");
                sb.AppendFormat("<HasFixedRateUnits>1</HasFixedRateUnits>\n");
                sb.AppendFormat("<FixedMaterial>0</FixedMaterial>\n");
                sb.AppendFormat("<LevelingDelay>0</LevelingDelay>\n");
                sb.AppendFormat("<LevelingDelayFormat>7</LevelingDelayFormat>\n");
                sb.AppendFormat("<LinkedFields>0</LinkedFields>\n");
                sb.AppendFormat("<Milestone>1</Milestone>\n");
                sb.AppendFormat("<Overallocated>0</Overallocated>\n");
                sb.AppendFormat("<OvertimeCost>0</OvertimeCost>\n");
                sb.AppendFormat("<OvertimeWork>PT0H0M0S</OvertimeWork>\n");
                sb.AppendFormat("<RegularWork>PT0H0M0S</RegularWork>\n");
                sb.AppendFormat("<RemainingCost>0</RemainingCost>\n");
                sb.AppendFormat("<RemainingOvertimeCost>0</RemainingOvertimeCost>\n");
                sb.AppendFormat("<RemainingOvertimeWork>PT0H0M0S</RemainingOvertimeWork>\n");
                sb.AppendFormat("<RemainingWork>PT0H0M0S</RemainingWork>\n");
                sb.AppendFormat("<ResponsePending>0</ResponsePending>\n");
                sb.AppendFormat("<Start>2010-02-23T08:00:00</Start>\n");
                sb.AppendFormat("<Stop>2010-02-23T08:00:00</Stop>\n");
                sb.AppendFormat("<Resume>2010-02-23T08:00:00</Resume>\n");
                sb.AppendFormat("<StartVariance>0</StartVariance>\n");
                sb.AppendFormat("<Units>1</Units>\n");
                sb.AppendFormat("<UpdateNeeded>0</UpdateNeeded>\n");
                sb.AppendFormat("<VAC>0</VAC>\n");
                sb.AppendFormat("<Work>PT0H0M0S</Work>\n");
                sb.AppendFormat("<WorkContour>0</WorkContour>\n");
                sb.AppendFormat("<BCWS>0</BCWS>\n");
                sb.AppendFormat("<BCWP>0</BCWP>\n");
                sb.AppendFormat("<BookingType>0</BookingType>\n");
                // Each part of Globals.TimeZoneOffSet is written with default integer formatting
                // and no zero padding. An hour of 9 and a minute of 5 therefore appear as 9 and 5,
                // not 09 and 05.
                sb.AppendFormat("<CreationDate>{0}-{1}-{2}T{3}:{4}:{5}</CreationDate>\n",
                    Globals.TimeZoneOffSet.Year, Globals.TimeZoneOffSet.Month, Globals.TimeZoneOffSet.Day,
                    Globals.TimeZoneOffSet.Hour, Globals.TimeZoneOffSet.Minute, Globals.TimeZoneOffSet.Second);
                sb.AppendFormat("</Assignment>\n");
            }

            // The closing tag ends with a newline, so the returned text always finishes with a
            // line break.
            sb.Append("</Assignments>\n");
            return sb.ToString();
        }

        /// <summary>
        /// Returns a fixed Resources element with a single Resource whose UID and ID are both 0,
        /// with zero work, rates and costs. Because this is a verbatim literal, the leading newline
        /// and the tab indentation are part of the returned text.
        /// </summary>
        private static string GetResources()
        {
            string strResources = @"
            <Resources>
		        <Resource>
			        <UID>0</UID>
			        <ID>0</ID>
			        <Type>1</Type>
			        <IsNull>0</IsNull>
			        <WorkGroup>0</WorkGroup>
			        <MaxUnits>1</MaxUnits>
			        <PeakUnits>0</PeakUnits>
			        <OverAllocated>0</OverAllocated>
			        <CanLevel>1</CanLevel>
			        <AccrueAt>3</AccrueAt>
			        <Work>PT0H0M0S</Work>
			        <RegularWork>PT0H0M0S</RegularWork>
			        <OvertimeWork>PT0H0M0S</OvertimeWork>
			        <ActualWork>PT0H0M0S</ActualWork>
			        <RemainingWork>PT0H0M0S</RemainingWork>
			        <ActualOvertimeWork>PT0H0M0S</ActualOvertimeWork>
			        <RemainingOvertimeWork>PT0H0M0S</RemainingOvertimeWork>
			        <PercentWorkComplete>0</PercentWorkComplete>
			        <StandardRate>0</StandardRate>
			        <StandardRateFormat>2</StandardRateFormat>
			        <Cost>0</Cost>
			        <OvertimeRate>0</OvertimeRate>
			        <OvertimeRateFormat>2</OvertimeRateFormat>
			        <OvertimeCost>0</OvertimeCost>
			        <CostPerUse>0</CostPerUse>
			        <ActualCost>0</ActualCost>
			        <ActualOvertimeCost>0</ActualOvertimeCost>
			        <RemainingCost>0</RemainingCost>
			        <RemainingOvertimeCost>0</RemainingOvertimeCost>
			        <WorkVariance>0</WorkVariance>
			        <CostVariance>0</CostVariance>
			        <SV>0</SV>
			        <CV>0</CV>
			        <ACWP>0</ACWP>
			        <CalendarUID>2</CalendarUID>
			        <BCWS>0</BCWS>
			        <BCWP>0</BCWP>
			        <IsGeneric>0</IsGeneric>
			        <IsInactive>0</IsInactive>
			        <IsEnterprise>0</IsEnterprise>
			        <BookingType>0</BookingType>
			        <CreationDate>2010-02-23T11:49:00</CreationDate>
			        <IsCostResource>0</IsCostResource>
			        <IsBudget>0</IsBudget>
		        </Resource>
	        </Resources>";
            return strResources;
        }

        /// <summary>
        /// Adds one milestone under ParentTask. It gets the given name, a start on the calendar day
        /// of dMilestone, a MUST_START_ON constraint and zero days of duration, matching the
        /// "Contract Awarded" task in GetProjectFile.
        /// </summary>
        private static void AddSubTask(net.sf.mpxj.Task ParentTask, string strName, DateTime dMilestone)
        {
            // Calling addTask on the parent rather than on the project file makes this a child
            // task. Automatic outline numbering then places it one level below its document task.
            net.sf.mpxj.Task subtask = ParentTask.addTask();
            subtask.setName(strName);

            // Each call builds its own formatter with the same pattern as GetProjectFile. The same
            // rule therefore applies: the time of day is dropped, and the .NET month abbreviation
            // must parse under the Java default locale.
            java.text.DateFormat data_format = new java.text.SimpleDateFormat("dd MMM yyyy");
            subtask.setStart( data_format.parse(  dMilestone.ToString("dd MMM yyyy")));
            // The constraint keeps the milestone on the promised date instead of letting the
            // schedule move it.
            subtask.setConstraintType(net.sf.mpxj.ConstraintType.MUST_START_ON);
            subtask.setDuration(net.sf.mpxj.Duration.getInstance(0, net.sf.mpxj.TimeUnit.DAYS));
        }

        /// <summary>
        /// Returns a fixed Task element with UID and ID 0, marked as a summary task. Its Duration
        /// and RemainingDuration are both PT8H0M0S, which is eight hours in ISO 8601 duration
        /// notation. The verbatim literal keeps its leading newline and indentation.
        /// </summary>
        private static string GetDefaultTask()
        {
            string strTask = @"
            <Task>
			    <UID>0</UID>
			    <ID>0</ID>
			    <Type>1</Type>
			    <IsNull>0</IsNull>
			    <CreateDate>2010-02-23T11:37:00</CreateDate>
			    <WBS>0</WBS>
			    <OutlineNumber>0</OutlineNumber>
			    <OutlineLevel>0</OutlineLevel>
			    <Priority>500</Priority>
			    <Start>2010-02-23T08:00:00</Start>
			    <Finish>2010-02-23T17:00:00</Finish>
			    <Duration>PT8H0M0S</Duration>
			    <DurationFormat>53</DurationFormat>
			    <Work>PT0H0M0S</Work>
			    <ResumeValid>0</ResumeValid>
			    <EffortDriven>0</EffortDriven>
			    <Recurring>0</Recurring>
			    <OverAllocated>0</OverAllocated>
			    <Estimated>1</Estimated>
			    <Milestone>0</Milestone>
			    <Summary>1</Summary>
			    <Critical>1</Critical>
			    <IsSubproject>0</IsSubproject>
			    <IsSubprojectReadOnly>0</IsSubprojectReadOnly>
			    <ExternalTask>0</ExternalTask>
			    <EarlyStart>2010-02-23T08:00:00</EarlyStart>
			    <EarlyFinish>2010-02-23T17:00:00</EarlyFinish>
			    <LateStart>2010-02-23T08:00:00</LateStart>
			    <LateFinish>2010-02-23T17:00:00</LateFinish>
			    <StartVariance>0</StartVariance>
			    <FinishVariance>0</FinishVariance>
			    <WorkVariance>0</WorkVariance>
			    <FreeSlack>0</FreeSlack>
			    <TotalSlack>0</TotalSlack>
			    <FixedCost>0</FixedCost>
			    <FixedCostAccrual>3</FixedCostAccrual>
			    <PercentComplete>0</PercentComplete>
			    <PercentWorkComplete>0</PercentWorkComplete>
			    <Cost>0</Cost>
			    <OvertimeCost>0</OvertimeCost>
			    <OvertimeWork>PT0H0M0S</OvertimeWork>
			    <ActualDuration>PT0H0M0S</ActualDuration>
			    <ActualCost>0</ActualCost>
			    <ActualOvertimeCost>0</ActualOvertimeCost>
			    <ActualWork>PT0H0M0S</ActualWork>
			    <ActualOvertimeWork>PT0H0M0S</ActualOvertimeWork>
			    <RegularWork>PT0H0M0S</RegularWork>
			    <RemainingDuration>PT8H0M0S</RemainingDuration>
			    <RemainingCost>0</RemainingCost>
			    <RemainingWork>PT0H0M0S</RemainingWork>
			    <RemainingOvertimeCost>0</RemainingOvertimeCost>
			    <RemainingOvertimeWork>PT0H0M0S</RemainingOvertimeWork>
			    <ACWP>0</ACWP>
			    <CV>0</CV>
			    <ConstraintType>0</ConstraintType>
			    <CalendarUID>-1</CalendarUID>
			    <LevelAssignments>1</LevelAssignments>
			    <LevelingCanSplit>1</LevelingCanSplit>
			    <LevelingDelay>0</LevelingDelay>
			    <LevelingDelayFormat>8</LevelingDelayFormat>
			    <IgnoreResourceCalendar>0</IgnoreResourceCalendar>
			    <HideBar>0</HideBar>
			    <Rollup>0</Rollup>
			    <BCWS>0</BCWS>
			    <BCWP>0</BCWP>
			    <PhysicalPercentComplete>0</PhysicalPercentComplete>
			    <EarnedValueMethod>0</EarnedValueMethod>
			    <IsPublished>1</IsPublished>
			    <CommitmentType>0</CommitmentType>
		    </Task>";
            return strTask;
        }

        /// <summary>
        /// Returns a Calendars element with one base calendar, UID 1, named Standard. DayType 1 and
        /// 7 are not working days. DayType 2 through 6 work from 08:00 to 12:00 and from 13:00 to
        /// 17:00, giving 4 + 4 = 8 hours a day and 40 hours over the five working days.
        /// </summary>
        private static string GetCalendarData()
        {
            string strCalendarData = @" <Calendars>
		                            <Calendar>
			                            <UID>1</UID>
			                            <Name>Standard</Name>
			                            <IsBaseCalendar>1</IsBaseCalendar>
			                            <BaseCalendarUID>-1</BaseCalendarUID>
			                            <WeekDays>
				                            <WeekDay>
					                            <DayType>1</DayType>
					                            <DayWorking>0</DayWorking>
				                            </WeekDay>
				                            <WeekDay>
					                            <DayType>2</DayType>
					                            <DayWorking>1</DayWorking>
					                            <WorkingTimes>
						                            <WorkingTime>
							                            <FromTime>08:00:00</FromTime>
							                            <ToTime>12:00:00</ToTime>
						                            </WorkingTime>
						                            <WorkingTime>
							                            <FromTime>13:00:00</FromTime>
							                            <ToTime>17:00:00</ToTime>
						                            </WorkingTime>
					                            </WorkingTimes>
				                            </WeekDay>
				                            <WeekDay>
					                            <DayType>3</DayType>
					                            <DayWorking>1</DayWorking>
					                            <WorkingTimes>
						                            <WorkingTime>
							                            <FromTime>08:00:00</FromTime>
							                            <ToTime>12:00:00</ToTime>
						                            </WorkingTime>
						                            <WorkingTime>
							                            <FromTime>13:00:00</FromTime>
							                            <ToTime>17:00:00</ToTime>
						                            </WorkingTime>
					                            </WorkingTimes>
				                            </WeekDay>
				                            <WeekDay>
					                            <DayType>4</DayType>
					                            <DayWorking>1</DayWorking>
					                            <WorkingTimes>
						                            <WorkingTime>
							                            <FromTime>08:00:00</FromTime>
							                            <ToTime>12:00:00</ToTime>
						                            </WorkingTime>
						                            <WorkingTime>
							                            <FromTime>13:00:00</FromTime>
							                            <ToTime>17:00:00</ToTime>
						                            </WorkingTime>
					                            </WorkingTimes>
				                            </WeekDay>
				                            <WeekDay>
					                            <DayType>5</DayType>
					                            <DayWorking>1</DayWorking>
					                            <WorkingTimes>
						                            <WorkingTime>
							                            <FromTime>08:00:00</FromTime>
							                            <ToTime>12:00:00</ToTime>
						                            </WorkingTime>
						                            <WorkingTime>
							                            <FromTime>13:00:00</FromTime>
							                            <ToTime>17:00:00</ToTime>
						                            </WorkingTime>
					                            </WorkingTimes>
				                            </WeekDay>
				                            <WeekDay>
					                            <DayType>6</DayType>
					                            <DayWorking>1</DayWorking>
					                            <WorkingTimes>
						                            <WorkingTime>
							                            <FromTime>08:00:00</FromTime>
							                            <ToTime>12:00:00</ToTime>
						                            </WorkingTime>
						                            <WorkingTime>
							                            <FromTime>13:00:00</FromTime>
							                            <ToTime>17:00:00</ToTime>
						                            </WorkingTime>
					                            </WorkingTimes>
				                            </WeekDay>
				                            <WeekDay>
					                            <DayType>7</DayType>
					                            <DayWorking>0</DayWorking>
				                            </WeekDay>
			                            </WeekDays>
		                            </Calendar>
	                            </Calendars>";
            return strCalendarData;		
        }

        /// <summary>
        /// Returns a run of sibling project-level elements with no enclosing element, so a caller
        /// must wrap the text before it forms a well-formed XML document. AppendFormat is given
        /// strings without placeholders, so each call behaves like Append.
        /// </summary>
        private static string GetProjectData(int iProjectID)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("<SaveVersion>12</SaveVersion>");
            sb.AppendFormat("<Name>Test.xml</Name>");
            sb.AppendFormat("<Author>Sample Author</Author>");
            sb.AppendFormat("<CreationDate>2010-02-23T11:37:00</CreationDate>");
            sb.AppendFormat("<LastSaved>2010-02-23T11:49:00</LastSaved>");
            sb.AppendFormat("<ScheduleFromStart>1</ScheduleFromStart>");
            sb.AppendFormat("<StartDate>2010-02-23T08:00:00</StartDate>");
            sb.AppendFormat("<FinishDate>2010-02-23T17:00:00</FinishDate>");
            sb.AppendFormat("<FYStartDate>1</FYStartDate>");
            sb.AppendFormat("<CriticalSlackLimit>0</CriticalSlackLimit>");
            sb.AppendFormat("<CurrencyDigits>2</CurrencyDigits>");
            sb.AppendFormat("<CurrencySymbol>$</CurrencySymbol>");
            sb.AppendFormat("<CurrencyCode>AUD</CurrencyCode>");
            sb.AppendFormat("<CurrencySymbolPosition>0</CurrencySymbolPosition>");
            // CalendarUID 1 matches the UID of the Standard calendar returned by GetCalendarData.
            sb.AppendFormat("<CalendarUID>1</CalendarUID>");
            sb.AppendFormat("<DefaultStartTime>08:00:00</DefaultStartTime>");
            sb.AppendFormat("<DefaultFinishTime>17:00:00</DefaultFinishTime>");
            // 480 minutes is 8 hours times 60, the same eight-hour day as the Standard calendar.
            // The 2400 minutes per week on the next line is 5 days times 480.
            sb.AppendFormat("<MinutesPerDay>480</MinutesPerDay>");
            sb.AppendFormat("<MinutesPerWeek>2400</MinutesPerWeek>");
            sb.AppendFormat("<DaysPerMonth>20</DaysPerMonth>");
            sb.AppendFormat("<DefaultTaskType>0</DefaultTaskType>");
            sb.AppendFormat("<DefaultFixedCostAccrual>3</DefaultFixedCostAccrual>");
            sb.AppendFormat("<DefaultStandardRate>0</DefaultStandardRate>");
            sb.AppendFormat("<DefaultOvertimeRate>0</DefaultOvertimeRate>");
            sb.AppendFormat("<DurationFormat>7</DurationFormat>");
            sb.AppendFormat("<WorkFormat>2</WorkFormat>");
            sb.AppendFormat("<EditableActualCosts>0</EditableActualCosts>");
            sb.AppendFormat("<HonorConstraints>0</HonorConstraints>");
            sb.AppendFormat("<InsertedProjectsLikeSummary>1</InsertedProjectsLikeSummary>");
            sb.AppendFormat("<MultipleCriticalPaths>0</MultipleCriticalPaths>");
            sb.AppendFormat("<NewTasksEffortDriven>1</NewTasksEffortDriven>");
            sb.AppendFormat("<NewTasksEstimated>1</NewTasksEstimated>");
            sb.AppendFormat("<SplitsInProgressTasks>1</SplitsInProgressTasks>");
            sb.AppendFormat("<SpreadActualCost>0</SpreadActualCost>");
            sb.AppendFormat("<SpreadPercentComplete>0</SpreadPercentComplete>");
            sb.AppendFormat("<TaskUpdatesResource>1</TaskUpdatesResource>");
            sb.AppendFormat("<FiscalYearStart>0</FiscalYearStart>");
            sb.AppendFormat("<WeekStartDay>1</WeekStartDay>");
            sb.AppendFormat("<MoveCompletedEndsBack>0</MoveCompletedEndsBack>");
            sb.AppendFormat("<MoveRemainingStartsBack>0</MoveRemainingStartsBack>");
            sb.AppendFormat("<MoveRemainingStartsForward>0</MoveRemainingStartsForward>");
            sb.AppendFormat("<MoveCompletedEndsForward>0</MoveCompletedEndsForward>");
            sb.AppendFormat("<BaselineForEarnedValue>0</BaselineForEarnedValue>");
            sb.AppendFormat("<AutoAddNewResourcesAndTasks>1</AutoAddNewResourcesAndTasks>");
            sb.AppendFormat("<CurrentDate>2010-02-23T08:00:00</CurrentDate>");
            sb.AppendFormat("<MicrosoftProjectServerURL>1</MicrosoftProjectServerURL>");
            sb.AppendFormat("<Autolink>1</Autolink>");
            sb.AppendFormat("<NewTaskStartDate>0</NewTaskStartDate>");
            sb.AppendFormat("<DefaultTaskEVMethod>0</DefaultTaskEVMethod>");
            sb.AppendFormat("<ProjectExternallyEdited>0</ProjectExternallyEdited>");
            sb.AppendFormat("<ExtendedCreationDate>1984-01-01T00:00:00</ExtendedCreationDate>");
            sb.AppendFormat("<ActualsInSync>1</ActualsInSync>");
            sb.AppendFormat("<RemoveFileProperties>0</RemoveFileProperties>");
            sb.AppendFormat("<AdminProject>0</AdminProject>");
            sb.AppendFormat("<OutlineCodes/>");
            sb.AppendFormat("<WBSMasks/>");
            sb.AppendFormat("<ExtendedAttributes/>");

            return sb.ToString();
        }
	}
}
