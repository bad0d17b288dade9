// Stand-in for Telerik's ASP.NET upload controls (RadUpload, RadUploadContext, UploadedFile, RadProgressManager,
// RadProgressArea) and RadCaptcha, written from the calls this program makes. Files come from the request's multipart form.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    /// <summary>A file posted with the form.</summary>
    public class UploadedFile
    {
        private readonly HttpPostedFile file;

        internal UploadedFile(HttpPostedFile file) { this.file = file; }

        /// <summary>The name as sent by the browser (some browsers send a full path).</summary>
        public string FileName { get { return file.FileName; } }
        public string ContentType { get { return file.ContentType; } }
        public long ContentLength { get { return file.ContentLength; } }
        public Stream InputStream { get { return file.InputStream; } }

        public string GetName() { return Path.GetFileName(file.FileName.Replace('\\', '/')); }
        public string GetExtension() { return Path.GetExtension(GetName()); }
        public string GetNameWithoutExtension() { return Path.GetFileNameWithoutExtension(GetName()); }
        public void SaveAs(string fileName) { file.SaveAs(fileName); }
        public void SaveAs(string fileName, bool overwrite)
        {
            if (!overwrite && File.Exists(fileName)) throw new IOException("File exists: " + fileName);
            file.SaveAs(fileName);
        }
    }

    public class UploadedFileCollection : List<UploadedFile>
    {
        /// <summary>The non-empty files of the request whose form field name starts with prefix (all when null).</summary>
        internal static UploadedFileCollection FromRequest(HttpRequest request, string prefix)
        {
            UploadedFileCollection files = new UploadedFileCollection();
            if (request == null) return files;
            for (int i = 0; i < request.Files.Count; i++)
            {
                HttpPostedFile f = request.Files[i];
                string key = request.Files.AllKeys[i] ?? "";
                if (f == null || string.IsNullOrEmpty(f.FileName) || (prefix != null && !key.StartsWith(prefix, StringComparison.Ordinal))) continue;
                files.Add(new UploadedFile(f));
            }
            return files;
        }
    }

    /// <summary>The files uploaded with the current request.</summary>
    public class RadUploadContext
    {
        private readonly UploadedFileCollection files;

        private RadUploadContext(UploadedFileCollection files) { this.files = files; }

        public static RadUploadContext Current
        {
            get
            {
                HttpContext ctx = HttpContext.Current;
                if (ctx == null) return null;
                RadUploadContext c = ctx.Items[typeof(RadUploadContext)] as RadUploadContext;
                if (c == null) ctx.Items[typeof(RadUploadContext)] = c = new RadUploadContext(UploadedFileCollection.FromRequest(ctx.Request, null));
                return c;
            }
        }

        public UploadedFileCollection UploadedFiles { get { return files; } }
    }

    /// <summary>File inputs; makes the page's form multipart.</summary>
    public class RadUpload : WebControl
    {
        public RadUpload() : base(HtmlTextWriterTag.Div)
        {
            InitialFileInputsCount = 1;
            MaxFileInputsCount = 0;
        }

        public string Skin { get; set; }
        public int InitialFileInputsCount { get; set; }
        public int MaxFileInputsCount { get; set; }
        public int MaxFileSize { get; set; }
        public string TargetFolder { get; set; }
        public string ControlObjectsVisibility { get; set; }

        [System.ComponentModel.TypeConverter(typeof(StringArrayConverter))]
        public string[] AllowedFileExtensions { get; set; }

        /// <summary>Files posted through this control's inputs.</summary>
        public UploadedFileCollection UploadedFiles
        {
            // Unlike Telerik's RadUpload, this stub applies neither AllowedFileExtensions nor
            // MaxFileSize, so every non-empty file posted through this control's inputs is
            // returned and none ends up in an InvalidFiles list. Nothing is saved to TargetFolder
            // either, so callers must save the files themselves.
            get { return UploadedFileCollection.FromRequest(Page == null ? null : Page.Request, UniqueID + "$file"); }
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            if (Page.Form != null) Page.Form.Enctype = "multipart/form-data";
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            int count = MaxFileInputsCount > 0 ? Math.Min(InitialFileInputsCount, MaxFileInputsCount) : InitialFileInputsCount;
            for (int i = 0; i < Math.Max(1, count); i++)
                writer.Write("<div class=\"ruFileWrap\"><input type=\"file\" name=\"" + UniqueID + "$file" + i + "\" id=\"" + ClientID + "file" + i + "\"" +
                    (IsEnabled ? "" : " disabled=\"disabled\"") + " /></div>");
        }
    }

    /// <summary>Upload progress monitoring; the stand-in shows no progress.</summary>
    public class RadProgressManager : WebControl
    {
        public string Skin { get; set; }
        protected override void Render(HtmlTextWriter writer) { }
    }

    /// <summary>Upload progress display; the stand-in shows no progress.</summary>
    public class RadProgressArea : WebControl
    {
        public string Skin { get; set; }
        protected override void Render(HtmlTextWriter writer) { }
    }

    /// <summary>A text captcha: shows a random code (kept in the session) and validates the typed answer with the page.</summary>
    public class RadCaptcha : WebControl, IValidator
    {
        private bool valid = true;

        public RadCaptcha() : base(HtmlTextWriterTag.Div) { ErrorMessage = "The code you entered is not valid."; }

        public string Skin { get; set; }
        public string ErrorMessage { get; set; }
        public string ValidationGroup { get; set; }
        public string CaptchaTextBoxLabel { get; set; }

        public bool IsValid { get { return valid; } set { valid = value; } }

        private string SessionKey { get { return "RadCaptcha_" + UniqueID; } }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            Page.Validators.Add(this);
        }

        protected override void OnUnload(EventArgs e)
        {
            if (Page != null) Page.Validators.Remove(this);
            base.OnUnload(e);
        }

        public void Validate()
        {
            string expected = Page.Session[SessionKey] as string;
            string typed = Page.Request.Form[UniqueID + "$text"];
            valid = expected != null && typed != null && string.Equals(expected, typed.Trim(), StringComparison.OrdinalIgnoreCase);
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            const string letters = "ABCDEFGHJKLMNPQRSTUVWXYZ23456789";
            byte[] random = new byte[5];
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create()) rng.GetBytes(random);
            char[] code = new char[random.Length];
            for (int i = 0; i < code.Length; i++) code[i] = letters[random[i] % letters.Length];
            Page.Session[SessionKey] = new string(code);
            // The code is written into the page as plain text, whereas Telerik's RadCaptcha draws
            // it as an image.
            writer.Write("<span class=\"rcCaptchaCode\" style=\"font:bold 18px monospace;letter-spacing:4px\">" + new string(code) + "</span><br />");
            writer.Write("<label>" + RadClient.Html(CaptchaTextBoxLabel) + " <input type=\"text\" name=\"" + UniqueID + "$text\" autocomplete=\"off\" /></label>");
            if (!valid) writer.Write("<div class=\"rcError\" style=\"color:red\">" + RadClient.Html(ErrorMessage) + "</div>");
        }
    }
}
