<%@ Control Language="C#" AutoEventWireup="true" Inherits="NormeLin.Controls.CountDownTimer" %>
<%-- Count-down to a tender's date: Initialize(message, date) fills TargetDate and strOffSet (hours from UTC) and shows TimerDiv. --%>
<div id="TimerDiv" style="display:none" class="CountDown">
    <asp:Label ID="LabelTimerMessage" runat="server" /> <span id="TimerValue"></span>
</div>
<script type="text/javascript">
(function () {
    var target = '<%= TargetDate %>', offset = parseFloat('<%= strOffSet %>') || 0;
    if (!target) return;
    var end = new Date(target);
    if (isNaN(end.getTime())) return;
    end = new Date(end.getTime() - offset * 3600000 - end.getTimezoneOffset() * 60000);
    function tick() {
        var s = Math.max(0, Math.floor((end - new Date()) / 1000)), el = document.getElementById('TimerValue');
        if (!el) return;
        el.innerHTML = Math.floor(s / 86400) + 'd ' + Math.floor(s % 86400 / 3600) + 'h ' + Math.floor(s % 3600 / 60) + 'm ' + (s % 60) + 's';
        if (s > 0) setTimeout(tick, 1000);
    }
    tick();
})();
</script>
