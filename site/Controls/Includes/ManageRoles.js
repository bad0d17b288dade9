// Client side of the ManageRoles control (011): each rights check box posts its change through the control's hidden
// button with the hidden action field: "ITEM|<type>|<role>|<function>|<flag>|<checked>" for one box,
// "HEADER|<role>|<heading type>|<type>|<checked>" for a column header box.
var ManageRoles = { button: null, action: null };

function InitializeAction(buttonId, actionId, disabledIds, unused) {
    ManageRoles.button = buttonId;
    ManageRoles.action = actionId;
}

function InitializeCheckBox(show, add, edit, del, ccmail) { }

function ManageRolesPost(value) {
    document.getElementById(ManageRoles.action).value = value;
    var b = document.getElementById(ManageRoles.button);
    __doPostBack(b.name, '');
    return true;
}

function AjaxPostBack(chk, arg) {
    return ManageRolesPost('ITEM|' + arg + '|' + (chk.checked ? 'true' : 'false'));
}

// Show: the add/edit/delete/e-mail boxes of the row follow it.
function AjaxPostBackShow(chk, add, edit, del, ccmail, arg) {
    var ids = [add, edit, del, ccmail];
    for (var i = 0; i < ids.length; i++) { var c = document.getElementById(ids[i]); if (c) c.disabled = !chk.checked; }
    return AjaxPostBack(chk, arg);
}

// Edit of the "created" phase: its "editable items" box follows it.
function AjaxPostBackOnlyEdit(chk, editableId, arg) {
    var c = document.getElementById(editableId); if (c) c.disabled = !chk.checked;
    return AjaxPostBack(chk, arg);
}

function AjaxPostBackOnlyEditShow(chk, editableId, add, edit, del, ccmail, arg) {
    var c = document.getElementById(editableId); if (c) c.disabled = !chk.checked;
    return AjaxPostBackShow(chk, add, edit, del, ccmail, arg);
}

// A column header box sets every box of its column in the phase grid.
function HeaderChecking(chk, ids, type, roleAndHeading) {
    for (var i = 0; i < ids.length; i++) { var c = document.getElementById(ids[i]); if (c) c.checked = chk.checked; }
    var p = roleAndHeading.split('|');
    return ManageRolesPost('HEADER|' + p[0] + '|' + p[1] + '|' + type + '|' + (chk.checked ? 'true' : 'false'));
}
