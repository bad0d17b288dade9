// Client script of the elreNo site: the EventManager publish/subscribe bus the server code raises events on
// (EventManager.RaiseEvent('OnLogin',[id]) ...), the master page's keep-alive and resize reports to RadAjaxManager1,
// and the small helpers the code-behind writes calls to (submitOnEnter, putElementFocus, ForceLogout, vNumbers ...).
var EventManager = window.EventManager || (function () {
    var listeners = {};
    return {
        // Subscribes fn(arg1, arg2, ...) to the named event.
        AddListener: function (name, fn) {
            (listeners[name] = listeners[name] || []).push(fn);
        },
        RemoveListener: function (name, fn) {
            var l = listeners[name] || [];
            for (var i = l.length - 1; i >= 0; i--) if (l[i] === fn) l.splice(i, 1);
        },
        // Calls every subscriber of the event with the array's items as arguments, here and in the parent/opener window.
        RaiseEvent: function (name, args, fromChild) {
            var l = (listeners[name] || []).slice();
            for (var i = 0; i < l.length; i++) {
                try { l[i].apply(window, args || []); } catch (e) { if (window.console) console.log(name + ': ' + e); }
            }
            try {
                if (!fromChild && window.parent && window.parent !== window && window.parent.EventManager)
                    window.parent.EventManager.RaiseEvent(name, args, true);
            } catch (e) { }
            return l.length > 0;
        }
    };
})();

// Posts the page's form in the background to the master's RadAjaxManager1 with "EVENT|args" (its AjaxRequest),
// follows a redirect the server answers with, and runs the alerts and events it sends back.
function elreNoAjaxRequest(argument) {
    var form = document.forms[0];
    if (!form || !window.FormData || !window.XMLHttpRequest) return;
    var target = document.getElementById('__elreNoAjaxTarget');
    if (!target) return;
    var data = new FormData(form);
    data.set('__EVENTTARGET', target.value);
    data.set('__EVENTARGUMENT', argument);
    var xhr = new XMLHttpRequest();
    xhr.open('POST', form.action || location.href, true);
    xhr.onload = function () {
        var here = location.pathname.toLowerCase(), there = '';
        try { there = new URL(xhr.responseURL).pathname.toLowerCase(); } catch (e) { }
        if (there && there !== here) { location.href = xhr.responseURL; return; }
        var m = xhr.responseText.match(/<script type="text\/javascript">[\s\S]*?<\/script>/g) || [];
        for (var i = 0; i < m.length; i++) {
            var code = m[i].replace(/^<script[^>]*>/, '').replace(/<\/script>$/, '');
            if (code.indexOf("alert('") >= 0 || code.indexOf('OnBrowserResized') >= 0) {
                try { (new Function(code.replace(/\/\/<!\[CDATA\[|\/\/\]\]>/g, '')))(); } catch (e) { }
            }
        }
    };
    xhr.send(data);
}

// Keep-alive every minute (the session times out after 7) and a resize report after the window changes size.
function elreNoStartKeepAlive() {
    setInterval(function () { elreNoAjaxRequest('KEEPALIVE|' + new Date().getTime()); }, 60000);
    var t = null;
    window.onresize = function () {
        if (t) clearTimeout(t);
        t = setTimeout(function () {
            elreNoAjaxRequest('CLIENTRESIZE|' + (window.innerHeight || document.documentElement.clientHeight) + ',' +
                (window.innerWidth || document.documentElement.clientWidth));
        }, 500);
    };
}

// Clicks the postback control named uniqueId when Enter is pressed in a field.
function submitOnEnter(uniqueId, e) {
    e = e || window.event;
    var key = e.keyCode || e.which;
    if (key === 13) {
        if (e.preventDefault) e.preventDefault();
        __doPostBack(uniqueId, '');
        return false;
    }
    return true;
}

function putElementFocus(id) {
    var el = document.getElementById(id);
    if (el) { try { el.focus(); } catch (e) { } }
}

// After a save with "close after saving" on (the session's SaveClose) the code writes RadWindowCloseAfterSaved(): it closes the
// RadWindow the page is in, or the browser window another page opened (whose AfterWindowClose, where it has one, reloads it);
// a page that is in no window stays.
function RadWindowCloseAfterSaved() {
    var w = window.radWindow || (window.frameElement && window.frameElement.radWindow);
    if (w) w.close();
    else if (window.opener) { if (window.opener.AfterWindowClose) window.opener.AfterWindowClose(); window.close(); }
}

// Login: the user is signed in elsewhere; on confirmation the login control takes that session over (btnForceLogout).
function ForceLogout(userId) {
    var cfg = window.elreNoLogin;
    if (!cfg) return false;
    if (confirm(cfg.forceLogoutQuestion)) {
        document.getElementById(cfg.userIdField).value = userId;
        __doPostBack(cfg.forceLogoutButton, '');
    }
    return false;
}

function ExceededUserLicense() {
    var cfg = window.elreNoLogin;
    alert(cfg ? cfg.exceededUserLicense : 'The number of licensed users is exceeded.');
    return false;
}

// Keypress filter for number fields: digits, and the decimal separator / minus sign when allowed.
function vNumbers(separator, allowDecimal, allowNegative, value, e) {
    e = e || window.event;
    var key = e.charCode !== undefined ? e.charCode : e.keyCode;
    if (!key || key < 32) return true;
    var ch = String.fromCharCode(key);
    if (ch >= '0' && ch <= '9') return true;
    if (allowDecimal && ch === separator && (value || '').indexOf(separator) < 0) return true;
    if (allowNegative && ch === '-' && (value || '').indexOf('-') < 0) return true;
    return false;
}

// Master page: the online users and send-mail windows.
function btnUserStatusOnClick() {
    if (window.radopen) radopen('OnlineUsers.aspx', 'UserStatus');
    return false;
}

function btnSendEmailOnClick() {
    if (window.radopen) radopen('GenericMail.aspx', 'SendEmail');
    return false;
}
