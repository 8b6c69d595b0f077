/*
 * Prints a Windows Forms form by drawing its controls onto a Graphics surface at their on-screen
 * positions, scaled to the page width. DrawForm sets the form, the offsets and the scale, then
 * FindControls walks the control tree depth first, drawing each container before its children.
 * Positions pass through the shared LocationX and LocationY fields: GetPoint resets them,
 * GetPointForeach adds up Location values up to the form, and the caller reads them straight
 * after. FillSpan paints merged TableLayoutPanel cells white, so the grid lines already drawn for
 * their panel vanish before the cell's text is drawn over them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BuildLandBusiness
{
    public class PrintForm
    {
        /// <summary>
        /// Absolute position accumulator written by GetPoint and GetPointForeach. It holds the
        /// result of the latest GetPoint call only until the next call.
        /// </summary>
        private float LocationX;
        private float LocationY;
        /// <summary>
        /// X and Y are page offsets set by DrawForm and added once per position walk, at the
        /// innermost control.
        /// </summary>
        private float X=0;
        private float Y =0;
        /// <summary>
        /// Scratch rectangle, reused for each piece of text drawn.
        /// </summary>
        private RectangleF rectangF;
        /// <summary>
        /// The form being printed. The parent walk stops here, so the form's own Location is never
        /// added.
        /// </summary>
        private Control parentForm;
        /// <summary>
        /// 窗体转换为图形
        /// </summary>
        /// <param name="gs">图形对象</param>
        /// <param name="form">需要转换的窗体</param>
        /// <param name="docWidth"></param>
        /// <param name="docHeigh"></param>
        /// <param name="tlpW"></param>
        public void DrawForm(Graphics gs, Form form, int docWidth, int docHeigh, int tlpW)
        {

            parentForm = form;
            float rate = 0;
            // margin is the page margin in pixels. For example, with docWidth 800 and tlpW 600,
            // rate is (800-160)/600, about 1.07; with docWidth 500 it is (500-80)/600 = 0.7.
            float margin = 80;
            if (docWidth > tlpW)
            {
                rate = (docWidth - 2 * margin) / tlpW;
            }
            else
            {
                rate = (docWidth - margin) / tlpW;
            }
            // rate is 0 only when docWidth equals margin and tlpW is smaller, so the
            // unscaled centring is a fallback.
            if (rate == 0)
                X = (docWidth - tlpW) / 2;
            else
                X = (docWidth - tlpW * rate) / 2;
            // With docWidth 800 and tlpW 600, X is (800 - 640) / 2 = 80 before this shift and 50
            // after. In the unscaled fallback the subtraction and halving are integer, so an odd
            // difference drops its half.
            X -= 30;
            // Vertical offset chosen by form name; any form other than the two listed starts 40
            // pixels up.
            if (form.Name == "BL_PROJ_APP")
                Y = 100;
            else if (form.Name == "BL_LandTotal_Class")
                Y = -5;
            else
                Y = -40;
            // The transform stays on gs after this method returns and scales all later drawing,
            // the X and Y offsets included, so X appears on the page as X times rate.
            if (rate != 0)
                gs.ScaleTransform(rate, rate);
            // Must come last, because FindControls relies on parentForm, X and Y set above.
            FindControls(form, gs);
           
        }

        /// <summary>
        /// Adds up Location values from ctrl through its parent chain, stopping before the form;
        /// the first step, recognised by both fields being zero, also adds X and Y. For example, a
        /// control at (10, 20) inside a panel at (5, 5) on the form, with X 50 and Y -40, ends at
        /// (65, -15).
        /// </summary>
        private void GetPointForeach(Control ctrl)
        {
            if (LocationX == 0 && LocationY == 0)
            {
                LocationX = ctrl.Location.X + X;
                LocationY = ctrl.Location.Y + Y;
            }
            else
            {
                LocationX += ctrl.Location.X;
                LocationY += ctrl.Location.Y;
            }
            // A control whose chain never reaches the form keeps climbing until it has no parent.
            if (ctrl.Parent != null)
            {
                if (ctrl.Parent != parentForm)
                {
                    GetPointForeach(ctrl.Parent);
                }
            }
        }
        /// <summary>
        /// 获得所需合并单元格rectangf
        /// </summary>
        /// <param name="ctrlChild">当前控件（在单元格里）</param>
        /// <param name="g"></param>
        private void FillSpan(Control ctrlChild,Graphics g)
        {
            // Only a child whose parent is not the form, a DataGridViewEx, GroupBox, DataGridView
            // or Panel gets past here. That parent must be a TableLayoutPanel, or the cast below
            // throws InvalidCastException. Types are compared by full name, so a class derived
            // from one of these is cast as well.
            if (ctrlChild.Parent != parentForm && ctrlChild.Parent.GetType().ToString() != "BuildLandControlLibrary.DataGridViewEx" && ctrlChild.Parent.GetType().ToString() != "System.Windows.Forms.GroupBox" && ctrlChild.Parent.GetType().ToString() != "System.Windows.Forms.DataGridView" && ctrlChild.Parent.GetType().ToString() != "System.Windows.Forms.Panel")
            {
                TableLayoutPanel tblChild = (TableLayoutPanel)ctrlChild.Parent;
                //获得characterTableLayoutPanel基础值
                GetPoint(tblChild);
                //获得ctrlChild在characterTableLayoutPanel的位置
                TableLayoutPanelCellPosition tblCellPosition = tblChild.GetPositionFromControl(ctrlChild);
                //获得lblAppRove的跨列数 跨行数
                int tsColumnSpan = tblChild.GetColumnSpan(ctrlChild);
                int tsRowSpan = tblChild.GetRowSpan(ctrlChild);
                // Only spanned cells and the two BaseFarm controls are painted; a plain one-cell
                // control leaves the panel's lines as they are.
                if (tsColumnSpan > 1 || tsRowSpan > 1 || ctrlChild.Name == "labelBaseFarm" || ctrlChild.Name == "tbBaseFarm")
                {
                    int rowIndex = tblCellPosition.Row;
                    int columnIndex = tblCellPosition.Column;
                    // Left and top start half a pixel in and then add the style sizes of all
                    // earlier columns and rows, each taken as pixels.
                    float leftWidth = LocationX + 0.5f;
                    float height = LocationY + 0.5f;
                    int iCellP = 0;
                    for (; iCellP < rowIndex; iCellP++)
                    {
                        height += tblChild.RowStyles[iCellP].Height;
                    }
                    for (iCellP = 0; iCellP < columnIndex; iCellP++)
                    {
                        leftWidth += tblChild.ColumnStyles[iCellP].Width;
                    }
                    // Width and height start at -1, so the fill stops a pixel short and the right
                    // and bottom lines stay visible.
                    float rightWidth = -1f;
                    float downWidth = -1f;
                    for (iCellP = 0; iCellP < tblChild.RowStyles.Count; iCellP++)
                    {
                        if (iCellP >= rowIndex && iCellP < rowIndex + tsRowSpan)
                        {
                            // The last row takes whatever height the panel has left after the
                            // other row styles. For example, with row styles 30, 30 and 40 in a
                            // panel 105 high, a control in row 1 spanning two rows gets top
                            // LocationY + 30.5 and height -1 + 30 + 45 = 74.
                            if (iCellP == tblChild.RowStyles.Count - 1)
                            {
                                float newHeight = tblChild.Height;
                                for (int i = 0; i < tblChild.RowStyles.Count - 1; i++)
                                    newHeight -= tblChild.RowStyles[i].Height;
                                downWidth += newHeight;
                            }
                            else
                                downWidth += tblChild.RowStyles[iCellP].Height;
                        }

                    }
                    for (iCellP = 0; iCellP < tblChild.ColumnStyles.Count; iCellP++)
                    {
                        if (iCellP >= columnIndex && iCellP < columnIndex + tsColumnSpan)
                        {
                            // The last column is sized the same way, from the panel width.
                            if (iCellP == tblChild.ColumnStyles.Count - 1)
                            {
                                float newWidth = tblChild.Width;
                                for (int i = 0; i < tblChild.ColumnStyles.Count - 1; i++)
                                    newWidth -= tblChild.ColumnStyles[i].Width;
                                rightWidth += newWidth;
                            }
                            else
                                rightWidth += tblChild.ColumnStyles[iCellP].Width;
                        }

                    }
                    // The BaseFarm pair is filled starting one pixel further left.
                    if (ctrlChild.Name == "labelBaseFarm" || ctrlChild.Name == "tbBaseFarm")
                    {
                        g.FillRectangle(new SolidBrush(Color.White), leftWidth - 1, height, rightWidth, downWidth);
                    }
                    else
                    {
                        g.FillRectangle(new SolidBrush(Color.White), leftWidth, height, rightWidth, downWidth);
                    }
                }
            }
        }

        /// <summary>
        /// 获得最终location
        /// </summary>
        /// <param name="ctrl"></param>
        private void GetPoint(Control ctrl)
        {
            // Both fields must be zero before the walk, since GetPointForeach takes zero as the
            // start and adds the offsets at that point.
            LocationX = 0;
            LocationY = 0;
            GetPointForeach(ctrl);
        }
        /// <summary>
        /// 窗体控件的遍历方法
        /// </summary>
        /// <param name="ctrl">ctrl:窗体</param>
        /// <param name="g">g:图形对象</param>
        private void FindControls(Control ctrl, Graphics g)
        {
            // These three values live for one container's children only and carry the row layout
            // from one TextBoxEx to the next.
            int iComAreaCharacter = 1;
            float smallY = 0;
            float bigY = 0;
            foreach (Control ctrlChild in ctrl.Controls)
            {
                // This is break, not continue: the named child and every later sibling in this
                // container, with their children, are left undrawn.
                if (parentForm.Name == "BL_LandTotal_Class" && ctrlChild.Name == "label1")
                {
                    break;
                }
                // Same stop for these two names, on any form.
                if (ctrlChild.Name == "tbCtnName" || ctrlChild.Name == "tbTownName")
                {
                    break;
                }
                // These two labels are skipped together with their children, but the siblings
                // after them are still drawn.
                if (ctrlChild.Name == "lblIndustry" || ctrlChild.Name == "lblAppRove")
                { 
                }
                else
                {
                    // Runs before the control's own drawing, so the white fill covers the lines
                    // the parent call already drew and the text lands on top.
                    FillSpan(ctrlChild, g);
                    //获取控件的类型
                    string strType = ctrlChild.GetType().ToString().Substring(ctrlChild.GetType().ToString().LastIndexOf(".") + 1);

                    //设置画笔
                    Pen p = new Pen(Color.Black, 1);
                    // x and x1 restart at zero for each child; the grid and panel cases read zero
                    // as no line drawn yet.
                    float x = 0;
                    float x1 = 0;

                    //描述信息,文字填充格式信息，文字居中
                    StringFormat ss = new StringFormat();
                    // ss centres both ways; one text-box branch later switches it to near
                    // alignment, which affects only this child because ss is built again for each
                    // child.
                    ss.FormatFlags = StringFormatFlags.DisplayFormatControl;
                    ss.Alignment = StringAlignment.Center;
                    ss.LineAlignment = StringAlignment.Center;

                    //定义字体。
                    Font ft = new System.Drawing.Font("仿宋_GB2312", 10);

                    //按控件类型绘制
                    switch (strType)
                    {
                        // Matching uses the short type name, so a derived control is drawn only
                        // when its own short name is listed, as TextBoxEx is. DataGridViewEx and
                        // other unlisted types draw nothing here, but their children are still
                        // visited.
                        case "DataGridView":
                            DataGridView grvInfo = (DataGridView)ctrlChild;

                            //取出GridView的大小
                            //计算表头的宽度
                            int grvWidth = 0;
                            // Only visible columns count toward the width, while every row in Rows
                            // counts toward the height.
                            for (int i = 0; i < grvInfo.Columns.Count; i++)
                            {
                                if (grvInfo.Columns[i].Visible)
                                    grvWidth += grvInfo.Columns[i].Width;
                            }
                            
                            // The header band is a fixed 20 pixels, whatever the grid's own header
                            // height is.
                            int headHeight = 20; //表头列高度
                            int grvHeight = headHeight;
                            //计算表身高度
                            for (int i = 0; i < grvInfo.Rows.Count; i++)
                            {
                                grvHeight += grvInfo.Rows[i].Height;
                            }
                            //取得最终坐标
                            GetPoint(grvInfo);
                            //画出边界
                            g.DrawRectangle(p, LocationX, LocationY, grvWidth, grvHeight);
                            //画第一条横线
                            x = LocationY + headHeight;
                            g.DrawLine(p, LocationX, x, LocationX + grvWidth, x);
                            //开始送列头标题填入边界
                            float grvHeadLeft = LocationX;
                            int iCellCharacter = 0;
                            for (int i = 0; i < grvInfo.Columns.Count; i++)
                            {
                                if (grvInfo.Columns[i].Visible)
                                {
                                    //定义矩形区域。
                                    rectangF = new RectangleF(grvHeadLeft, LocationY, grvInfo.Columns[i].Width, headHeight);
                                    // Header text uses the default near alignment rather than the
                                    // centred ss.
                                    g.DrawString(grvInfo.Columns[i].HeaderText, ft, new SolidBrush(Color.Black), rectangF, new StringFormat(StringFormatFlags.DisplayFormatControl));
                                    iCellCharacter = 1;
                                    if (iCellCharacter == 1)
                                        grvHeadLeft += grvInfo.Columns[i].Width;
                                }
                            }
                            iCellCharacter = 0;
                            //GridView的数据填充，填充的标准与依照列头的顺序为标准
                            float bodyLocationY = LocationY + headHeight;
                            for (int i = 0; i < grvInfo.Rows.Count; i++)
                            {
                                grvHeadLeft = LocationX;
                                // x tracks each row's bottom line, starting from the header line.
                                x += grvInfo.Rows[i].Height;
                                g.DrawLine(p, LocationX, x, LocationX + grvWidth, x);
                                // The first data row starts straight under the header; later rows
                                // start below the row before them.
                                if (i > 0)
                                    bodyLocationY += grvInfo.Rows[i - 1].Height;
                                for (int j = 0; j < grvInfo.Columns.Count; j++)
                                {
                                    if (grvInfo.Columns[j].Visible)
                                    {
                                        //定义矩形区域。
                                        rectangF = new RectangleF(grvHeadLeft, bodyLocationY, grvInfo.Columns[j].Width, grvInfo.Rows[i].Height);
                                        // An empty cell, such as one of the new row, prints as
                                        // blank.
                                        g.DrawString(Convert.ToString(grvInfo.Rows[i].Cells[j].Value), ft, new SolidBrush(Color.Black), rectangF, new StringFormat(StringFormatFlags.DisplayFormatControl));
                                        iCellCharacter = 1;
                                        if (iCellCharacter == 1)
                                            grvHeadLeft += grvInfo.Columns[j].Width;
                                    }
                                }
                            }
                            //窗体竖线
                            for (int i = 0; i < grvInfo.Columns.Count; i++)
                            {
                                if (grvInfo.Columns[i].Visible)
                                {
                                    // Vertical lines fall after each visible column. With widths
                                    // 100 and 80 they sit at LocationX + 100 and + 180, the last
                                    // one on top of the right border.
                                    if (x1 == 0)
                                    {
                                        x1 = LocationX + grvInfo.Columns[i].Width;
                                    }
                                    else
                                    {
                                        x1 += grvInfo.Columns[i].Width;
                                    }
                                    g.DrawLine(p, x1, LocationY, x1, LocationY + grvHeight);
                                }
                            }
                            break;
                        case "ComboBox":
                            ComboBox cbText = (ComboBox)ctrlChild;
                            GetPoint(cbText);
                            rectangF = new RectangleF(LocationX, LocationY, cbText.Width, cbText.Height);  //定义矩形区域。
                            // ComboBox and DateTimePicker text is drawn in the control's own font
                            // with near alignment.
                            g.DrawString(cbText.Text, cbText.Font, new SolidBrush(Color.Black), rectangF, new StringFormat(StringFormatFlags.DisplayFormatControl));
                            break;
                        case "GroupBox":
                            GroupBox gpBox = (GroupBox)ctrlChild;
                            GetPoint(gpBox);
                            // The group caption gets a fixed 100 by 20 box at the group's corner.
                            rectangF = new RectangleF(LocationX, LocationY, 100, 20);  //定义矩形区域。
                            g.DrawString(gpBox.Text, ft, new SolidBrush(Color.Black), rectangF, new StringFormat(StringFormatFlags.DisplayFormatControl));
                            break;
                        case "DateTimePicker":
                            DateTimePicker DTP = (DateTimePicker)ctrlChild;
                            GetPoint(DTP);
                            rectangF = new RectangleF(LocationX, LocationY, DTP.Width, DTP.Height);  //定义矩形区域。
                            g.DrawString(DTP.Text, DTP.Font, new SolidBrush(Color.Black), rectangF, new StringFormat(StringFormatFlags.DisplayFormatControl));
                            break;
                        case "Label":
                            //如果是LABEL类型 显示控件 如果是TITLE 显示标题
                            Label lblCur = (Label)ctrlChild;
                            GetPoint(lblCur);

                            string strContext;
                            // On BL_PROJ_APP, two labels print fixed spaced captions in place of
                            // their Text.
                            if (parentForm.Name == "BL_PROJ_APP")  //用地项目审查表
                            {
                                if (lblCur.Name == "lbProName") //项目名称，为了格式考虑
                                    strContext = "项     目       名     称 ";
                                else if (lblCur.Name == "lbProAddress")
                                    strContext = "项目拟建        地    点";
                                else
                                    strContext = lblCur.Text;
                            }
                            else
                            {
                                strContext = lblCur.Text;
                            }
                            // The title is drawn here, centred, in its own font. The name check
                            // further down keeps it from being drawn a second time.
                            if (lblCur.Name == "lbTitle") //标题居中
                            {
                                if ((parentForm.Name == "BL_Land_Class" || parentForm.Name == "BL_LandTotal_Class") && lblCur.Name == "lbTitle")
                                    rectangF = new RectangleF(LocationX, LocationY + 8, lblCur.Width + 12, lblCur.Height);  //定义矩形区域。
                                else if (parentForm.Name == "BL_PROJ_APP" && lblCur.Name == "lbTitle")
                                {
                                    rectangF = new RectangleF(LocationX + 50, LocationY - 30, lblCur.Width, lblCur.Height);
                                }
                                else
                                    rectangF = new RectangleF(LocationX, LocationY, lblCur.Width, lblCur.Height);  //定义矩形区域。
                                g.DrawString(strContext, lblCur.Font, new SolidBrush(Color.Black), rectangF, ss);
                            }
                            else
                                rectangF = new RectangleF(LocationX, LocationY, lblCur.Width, lblCur.Height);  //定义矩形区域。

                            // Every other label is drawn in the fixed 10-point font. labelBaseFarm
                            // is wrapped in parentheses, and lbCityFalse and lbTownFalse are not
                            // drawn at all.
                            if (lblCur.Name == "labelBaseFarm")
                                g.DrawString("(" + strContext + ")", ft, new SolidBrush(Color.Black), rectangF, ss);
                            else if (lblCur.Name != "lbCityFalse" && lblCur.Name != "lbTownFalse" && lblCur.Name!="lbTitle")
                                g.DrawString(strContext, ft, new SolidBrush(Color.Black), rectangF, ss);

                            break;
                        case "TextBoxEx":
                        case "TextBox":
                            TextBox textBox = (TextBox)ctrlChild; //将ctrlChild转换为TextBox对象
                            GetPoint(textBox); //取得最终坐标
                            // Line breaks are removed from a copy of the text, so printing leaves the
                            // form as it is.
                            string text = textBox.Text.Replace("\r\n", "");
                            // Measured in the 10-point font, before any smaller font is chosen.
                            SizeF sizef = g.MeasureString(text, ft); //取字符串长短
                            if ((textBox.Width - sizef.Width) < 0) //长度大于原格子的长度
                            {
                                // Overflowing text wraps inside the box, left aligned and centred
                                // vertically.
                                StringFormat format1 = new StringFormat();
                                format1.FormatFlags = StringFormatFlags.DisplayFormatControl;
                                
                                format1.LineAlignment = StringAlignment.Center;

                                if ((Convert.ToInt32(sizef.Width / textBox.Width) + 1) * sizef.Height > textBox.Height)
                                {
                                    Font fontSmall = new System.Drawing.Font("仿宋_GB2312", 9); //取得字体信息
                                    SizeF sizefSmall = g.MeasureString(text, fontSmall);
                                    rectangF = new RectangleF(LocationX, LocationY, textBox.Width, textBox.Height);  //定义矩形区域。
                                    g.DrawString(text, fontSmall, new SolidBrush(Color.Black), rectangF, format1);
                                }
                                else
                                {
                                    rectangF = new RectangleF(LocationX, LocationY, textBox.Width, textBox.Height);  //定义矩形区域。
                                    g.DrawString(text, ft, new SolidBrush(Color.Black), rectangF, format1);
                                }
                            }
                            else
                            {
                                // Text that fits is laid out by control name first, then by form.
                                if (textBox.Name == "tbBaseFarm")
                                {
                                    // The BaseFarm text is drawn in parentheses, in a rectangle 8
                                    // pixels left of the box and 15 pixels wider than the text.
                                    rectangF = new RectangleF(LocationX - 8, LocationY, sizef.Width+15, textBox.Height);
                                    g.DrawString("(" + text + ")", ft, new SolidBrush(Color.Black), rectangF, ss);
                                }
                                else if (textBox.Name == "tbInfieldArea")
                                {
                                    // A rectangle as wide as the text, set 4 pixels in from the
                                    // right edge, right-aligns this box's text. It is drawn in the
                                    // box's own font.
                                    rectangF = new RectangleF(LocationX + (textBox.Width - sizef.Width) - 4, LocationY, sizef.Width, textBox.Height);
                                    g.DrawString(text, textBox.Font, new SolidBrush(Color.Black), rectangF, ss);
                                }
                                else if (parentForm.Name == "BL_LandTotal_Class" || parentForm.Name == "BL_Land_Class")
                                {
                                    ss.Alignment = StringAlignment.Near;
                                    // A TextBoxEx on a row other than smallY is raised by 0.9
                                    // pixels for each 21-pixel step below bigY. For example, with
                                    // bigY 100 and LocationY 163, iComAreaCharacter is 1 + 3 = 4
                                    // and the text moves up 3.6. bigY moves only when the count is
                                    // 1. The count keeps its last value when LocationY equals bigY
                                    // or bigY is still 0.
                                    if (strType == "TextBoxEx" && text != "面积总计" && smallY != LocationY)
                                    {
                                        
                                        if (LocationY != bigY && bigY != 0)
                                            iComAreaCharacter = 1 + (int)((LocationY - bigY) / 21);
                                        rectangF = new RectangleF(LocationX, LocationY - iComAreaCharacter * 0.9F + (textBox.Height - sizef.Height) / 2, textBox.Width, sizef.Height);
                                        if (iComAreaCharacter == 1)
                                            bigY = LocationY;
                                    }
                                    else
                                    {
                                        // A box holding that literal records its Y in smallY, so
                                        // TextBoxEx boxes on the same row fall into this centred
                                        // branch.
                                        if (text == "面积总计")
                                            smallY = LocationY;//用于判断占两行的值
                                        // The rectangle starts half the spare width in. With a box
                                        // 100 wide and text 60 wide, it starts 20 in and is 80
                                        // wide.
                                        rectangF = new RectangleF(LocationX + (textBox.Width - sizef.Width) / 2, LocationY + (textBox.Height - sizef.Height) / 2, textBox.Width - (textBox.Width - sizef.Width) / 2, sizef.Height);
                                    }
                                    g.DrawString(text, ft, new SolidBrush(Color.Black), rectangF, ss);
                                }
                                else //BL_PROJ_APP 其它文本框
                                {
                                    rectangF = new RectangleF(LocationX, LocationY, textBox.Width, textBox.Height);  //定义矩形区域。
                                    g.DrawString(text, ft, new SolidBrush(Color.Black), rectangF, ss);
                                }
                            }

                            break;
                        case "TableLayoutPanel":
                            TableLayoutPanel characterTableLayoutPanel = (TableLayoutPanel)ctrlChild;
                            GetPoint(characterTableLayoutPanel);//获得characterTableLayoutPanel基础值
                            g.DrawRectangle(p, LocationX, LocationY, characterTableLayoutPanel.Width, characterTableLayoutPanel.Height);//绘制最大矩形
                            #region 绘制横线
                            // Lines go after every row except the last, whose bottom edge is the
                            // outer rectangle. With row styles 30, 30 and 40 they fall at
                            // LocationY + 30 and + 60, the style sizes being taken as pixels.
                            for (int i = 0; i < characterTableLayoutPanel.RowStyles.Count - 1; i++)
                            {
                                if (x == 0)
                                {
                                    x = LocationY + characterTableLayoutPanel.RowStyles[i].Height;
                                }
                                else
                                {
                                    x += characterTableLayoutPanel.RowStyles[i].Height;
                                }
                                g.DrawLine(p, LocationX, x, LocationX + characterTableLayoutPanel.Width, x);
                            }
                            
                            #endregion
                            #region 绘制竖线
                            // Columns get the same treatment from their style widths.
                            for (int i = 0; i < characterTableLayoutPanel.ColumnStyles.Count - 1; i++)
                            {
                                if (x1 == 0)
                                {
                                    x1 = LocationX + characterTableLayoutPanel.ColumnStyles[i].Width;
                                }
                                else
                                {
                                    x1 += characterTableLayoutPanel.ColumnStyles[i].Width;
                                }
                                g.DrawLine(p, x1, LocationY, x1, LocationY + characterTableLayoutPanel.Height);
                            }
                           
                            #endregion
                            break;
                    }
                    // The pen, format and font are created and disposed once per child.
                    p.Dispose();
                    ss.Dispose();
                    ft.Dispose();
                    // Each recursive call starts its own iComAreaCharacter, smallY and bigY, so
                    // children see none of the parent level's values.
                    if (ctrlChild.Controls.Count > 0)
                    {
                        FindControls(ctrlChild, g);
                    }
                }
            }
            
        }
      
    }
}
