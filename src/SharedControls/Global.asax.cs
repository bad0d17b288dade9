/*
 * Application class whose lifecycle handlers are all empty, so nothing extra happens at startup,
 * per request, on authentication, on errors or at session and application end. The constructor
 * only creates the components container through InitializeComponent.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;

namespace SharedControls
{
    public class Global : System.Web.HttpApplication
    {
        private System.ComponentModel.IContainer components = null;

        public Global()
        {
            InitializeComponent();
        }

        protected void Application_Start(Object sender, EventArgs e)
        {
        }

        protected void Session_Start(Object sender, EventArgs e)
        {
        }

        protected void Application_BeginRequest(Object sender, EventArgs e)
        {

        }

        protected void Application_EndRequest(Object sender, EventArgs e)
        {
        }

        protected void Application_AuthenticateRequest(Object sender, EventArgs e)
        {
        }

        protected void Application_Error(Object sender, EventArgs e)
        {

        }

        protected void Session_End(Object sender, EventArgs e)
        {

        }

        protected void Application_End(Object sender, EventArgs e)
        {
        }

        #region Web Form Designer generated code
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion
    }
}
