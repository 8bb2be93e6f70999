using System;
using System.IO;
using System.Windows.Forms;
using Classes;
using Xunit;

public class WindowsUpdateTests
{
    static string Rows(Form list)
    {
        string rows = "";
        foreach (DataGridViewRow row in Helpers.Find<DataGridView>(list, "DGV_ListeUpdates").Rows)
            rows += row.Cells[0].FormattedValue + " " + row.Cells[2].Value + ";";
        return rows;
    }

    [Fact]
    public void Search_ClosingListWithWUAinstallYes_InstallsTickedAfterLicence()
    {
        string folder = Helpers.NewFolder();
        Helpers.Updates(folder, "Sécurité (KB100)|750000|1|d|http://support.example/1|Licence A", "Pilote (KB200)|2500000|1|d|http://support.example/2|Licence B", "Facultative|1200|0|d|http://support.example/3|");
        object result = Helpers.Start(Helpers.Config(folder, "WUAinstall", "Yes"), () =>
        {
            string rows = "";
            // Steps in order: the list is read and closed, which starts installation under
            // WUAinstall "Yes". The first licence is then accepted and the second refused.
            Helpers.Answer(list => { rows = Rows(list); list.Close(); },
                eula => Helpers.Click(eula, "But_Accepter"),
                eula => Helpers.Click(eula, "But_Refuser"));
            int left = new Windows().m_RechercheWUA();
            Helpers.Result(rows + left);
        });
        // Only auto-selected lines come ticked. Two are left: the refused Pilote and the unticked
        // Facultative.
        Assert.Equal("True Sécurité (KB100);True Pilote (KB200);False Facultative;2", result);
        string log = Helpers.Log(folder);
        Assert.Contains("Installed : Sécurité (KB100)", log);
        Assert.DoesNotContain("Pilote", log);
        Assert.DoesNotContain("Facultative", log);
    }

    [Fact]
    public void Search_WithoutAgent_ReturnsZeroAndLogsError()
    {
        string folder = Helpers.NewFolder();
        Environment.SetEnvironmentVariable("WUAPILIB_UPDATES", null);
        Helpers.Answer(message => message.Close());
        Assert.Equal(0, new Windows().m_RechercheWUA());
        Assert.Contains("WUAPILIB_UPDATES", Helpers.Log(folder));
    }

    [Fact]
    public void List_TousAucunAndDetailsDialog()
    {
        string folder = Helpers.NewFolder();
        Helpers.Updates(folder, "Critique (KB300)|750000|1|Description A|http://support.example/1|", "Facultative|2500000|0|Description B|http://support.example/2|");
        string rows = "", details = "";
        Helpers.Answer(form =>
        {
            Windows_Update list = (Windows_Update)form;
            Helpers.Click(list, "But_Tous");
            rows = Rows(list);
            // The first click ticks both, the second clears both, as the rows show.
            Helpers.Click(list, "But_Tous");
            rows += Rows(list);
            foreach (WUApiLib.IUpdate update in list.u_Result.Updates)
            {
                Windows_Update_Info info = new Windows_Update_Info(update, list);
                details += Helpers.Find<Label>(info, "Label_Size").Text + " " + Helpers.Find<LinkLabel>(info, "linkLabel_MoreInfo").Text + ";";
            }
            list.Close();
        });
        Assert.Equal(2, new Windows().m_RechercheWUA());
        Assert.Equal("True Critique (KB300);True Facultative;False Critique (KB300);False Facultative;", rows);
        // 750000 bytes show as 750Ko and 2500000 as 2.5Mo, written with the culture's decimal
        // separator. The link text comes from the KB number in the title, not from the support
        // URL, and is empty when the title has none.
        Assert.Equal("Taille du téléchargement : 750Ko http://support.microsoft.com/kb/300;Taille du téléchargement : " + 2.5m + "Mo ;", details);
    }
}
