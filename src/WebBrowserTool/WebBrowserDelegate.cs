using System;
namespace WebBrowserTool
{
    public delegate void NavButtonClicked(object sender, EventArgs e);
}
