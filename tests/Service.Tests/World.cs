using System;
using System.Collections;
using System.Reflection;
using BeldeRen;
using BeldeRen.Utils;

namespace Service.Tests
{
    /// <summary>
    /// One project made through the library as the site makes it: a vendor firm with a user, two internal users
    /// (administrator role on the project), the vendor's unit on the project, a document with one heading.
    /// </summary>
    public class World
    {
        public BusinessUnit Vendor;
        public User Manager, Engineer, VendorUser;
        public Project Project;
        public Document Document;
        public Heading Heading;

        public World(ServiceFixture f, string name)
        {
            Vendor = new BusinessUnits(2, 1, false).Add();
            Vendor.Name = "Vendor " + name;
            Manager = NewUser(1, "Mia", "Manager", f.Address("mgr" + name));
            Engineer = NewUser(1, "Eli", "Engineer", f.Address("eng" + name));
            VendorUser = NewUser(Vendor.ID, "Val", "Vendor", f.Address("ven" + name));

            Project = new Projects(Manager.ID).Add(false);
            Project.Name = "Project " + name + " " + f.Tag;
            Project.VendorUnitID = Vendor.ID;
            UserProjectRoleLinkList links = new UserProjectRoleLinkList(Manager.ID, Project.ID, false, UserProjectRoleLinkOption.ClientProject);
            foreach (int user in new[] { 1, Manager.ID, Engineer.ID })
                links.Add(user, (int)RoleType.ADMINISTRATOR).EndDate = Globals.TimeZoneOffSet.AddDays(30);
            links.Add(VendorUser.ID, (int)RoleType.VENDOR_TENDER_MANAGER).EndDate = Globals.TimeZoneOffSet.AddDays(30);

            Document = new Documents(Project.ID, Manager.ID, false).Add(5);
            Document.Name = "Scope " + name;
            Heading = new Headings(Document, true, false, Manager.ID).Add(Manager.ID);
            Heading.Name = "Pumps " + name;
        }

        /// <summary>The project's status (no public setter: the site's workflow sets it).</summary>
        public void SetStatus(ProjectStatusType status)
        {
            typeof(Project).GetProperty("StatusID", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(Project, (int)status, null);
        }

        /// <summary>The project's approval step (no public setter: the site's approval workflow sets it).</summary>
        public void SetApprovalStatus(ApprovalStatus status)
        {
            typeof(Project).GetProperty("ApproveStatusID", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(Project, (int)status, null);
        }

        static User NewUser(int unitID, string first, string last, string mail)
        {
            User user = new Users(1, unitID, false).Add();
            user.FirstName = first;
            user.LastName = last;
            user.EmailAddress1 = mail;
            return user;
        }

        /// <summary>A correspondence from one user to another on the heading; returns its ID.</summary>
        public int Correspond(User from, User to, string text)
        {
            ArrayList ids = new Correspondences(from.ID, to.UnitID, Heading.ID, 0, Project.ID, false).Add(Heading.ID, new[] { to.ID.ToString() }, Project.ID, false, text, "", 0, 0);
            return ((NameValue)ids[0]).iValue;
        }
    }
}
