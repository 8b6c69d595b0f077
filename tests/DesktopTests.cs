using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace BuildLandBusiness.Tests
{
    public class DesktopTests
    {
        [Fact]
        public void CoordinatesGoThroughTheClipboard()
        {
            string[] rows = { "序号,,,点号,X,Y,,圈号,", ",,0,J1,100.5,200.5,0,1,", ",,0,J2,300,400,0,1," };
            CopyPlan.instance.ChangeDataStr(rows);
            Assert.Equal("J2,1,300,400\r\nJ1,1,100.5,200.5", Clipboard.GetText());
            Assert.Equal(new[] { ",,0,J2,300,400,0,1,", ",,0,J1,100.5,200.5,0,1," }, CopyPlan.instance.ReadFromClip());

            Assert.Equal("复制数据失败！", Assert.Throws<Exception>(() => CopyPlan.instance.CopyToClip("")).Message);
            Assert.Equal("数据格式不合法！", Assert.Throws<Exception>(() => CopyPlan.instance.ChangClipToData("J1,1,100\r\n")).Message);
            Assert.Equal(new[] { ",,0,J1,100,200,0,1," }, CopyPlan.instance.ChangClipToData("J1,1,100,200\r\n"));
        }

        [Fact]
        public void OutlineCrossingsAreCounted()
        {
            Func<int[], List<Point[]>> outline = xy => new List<Point[]> { Enumerable.Range(0, xy.Length / 2).Select(i => new Point(xy[2 * i], xy[2 * i + 1])).ToArray() };
            LineIntersects check = LineIntersects.Instance;
            Assert.Equal("0组线相交", check.CheckLineIntersects(outline(new[] { 0, 0, 0, 100, 100, 100, 100, 0, 0, 0 })));
            Assert.Equal("1组线相交", check.CheckLineIntersects(outline(new[] { 0, 0, 100, 100, 100, 0, 0, 100, 0, 0 })));
            // a steep edge crossing a level one at x=0.5; crossings that a truncated y would miss
            Assert.Equal("1组线相交", check.CheckLineIntersects(outline(new[] { -10, 0, 10, 0, 0, -50, 1, 50, -10, 0 })));
            Assert.Equal("1组线相交", check.CheckLineIntersects(outline(new[] { 0, 1, 8, 10, 13, 7, 11, 3, 18, 28, 0, 1 })));
            Assert.Equal("1组线相交", check.CheckLineIntersects(outline(new[] { 10, 3, 6, 11, 0, 8, 3, 12, 10, 3 })));
            // nearly parallel edges whose lines meet far outside the int range
            Assert.Equal("0组线相交", check.CheckLineIntersects(outline(new[] { 0, 0, 1000000, 1, 1000001, 11, 0, 10, 0, 0 })));
            Assert.Equal("第一组坐标与最后一组坐标不相同，图形未闭合！", check.CheckLineIntersects(outline(new[] { 0, 0, 0, 100, 100, 100 })));
        }

        [Fact]
        public void FormIsDrawnOntoAPage()
        {
            Form form = new Form { Name = "BL_PROJ_APP", Size = new Size(400, 400) };
            TableLayoutPanel panel = new TableLayoutPanel { Location = new Point(20, 30), Size = new Size(200, 60), ColumnCount = 2, RowCount = 2 };
            panel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 100));
            panel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 100));
            panel.RowStyles.Add(new RowStyle(SizeType.Absolute, 30));
            panel.RowStyles.Add(new RowStyle(SizeType.Absolute, 30));
            panel.Controls.Add(new Label { Name = "lbProName", Text = "名称" }, 0, 0);
            panel.Controls.Add(new TextBox { Name = "tbProName", Text = "京石\r\n高速" }, 1, 0);
            panel.Controls.Add(new Label { Name = "lbArea", Text = "面积" }, 0, 1);
            panel.Controls.Add(new TextBox { Name = "tbArea", Text = "12.5" }, 1, 1);
            DataGridView grid = new DataGridView { Location = new Point(20, 120), Size = new Size(200, 80), AllowUserToAddRows = true, ColumnCount = 2 };
            grid.Columns[0].HeaderText = "地类";
            grid.Columns[0].Width = 80;
            grid.Columns[1].HeaderText = "面积";
            grid.Columns[1].Width = 80;
            grid.Rows.Add("耕地", "3.5");
            form.Controls.Add(panel);
            form.Controls.Add(grid);

            using (Bitmap page = new Bitmap(400, 400))
            using (Graphics g = Graphics.FromImage(page))
            {
                g.Clear(Color.White);
                new PrintForm().DrawForm(g, form, 360, 400, 200);
                page.Save(AppDomain.CurrentDomain.BaseDirectory + "PrintForm.png");
                Func<int, int, bool> ink = (x, y) => page.GetPixel(x, y).R < 128;
                // panel: offset (50, 100), border, middle row line and middle column line
                Assert.True(ink(70, 140) && ink(270, 140) && ink(200, 130) && ink(200, 190));
                Assert.True(ink(75, 160) && ink(170, 135));
                // grid: border, header line, row line and column line
                int rowHeight = grid.Rows[0].Height;
                Assert.True(ink(70, 230) && ink(75, 220) && ink(75, 240) && ink(75, 240 + rowHeight) && ink(150, 225));
                Assert.False(ink(300, 300) || ink(120, 150) || ink(250, 230));
            }
            Assert.Equal("京石\r\n高速", form.Controls[0].Controls[1].Text);
        }

        [Fact]
        public void FolderPickerReturnsTheDialogsResult()
        {
            FolderDialog dialog = new FolderDialog();
            using (DialogAnswer answer = new DialogAnswer(DialogResult.Cancel))
            {
                Assert.Equal(DialogResult.Cancel, dialog.DisplayDialog("请选择导出路径"));
                Assert.Single(answer.Captions);
                Assert.Contains("请选择导出路径", answer.Texts);
            }
            using (DialogAnswer answer = new DialogAnswer(DialogResult.OK))
            {
                Assert.Equal(DialogResult.OK, dialog.DisplayDialog());
                Assert.Contains("请选择存放MDB文件的路径", answer.Texts);
            }
            Assert.Equal("", dialog.Path);
        }
    }
}
