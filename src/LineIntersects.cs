using System;
using System.Drawing;
using System.Collections.Generic;

namespace BuildLandBusiness
{
    /// <summary>
    /// 线段相交检查
    /// </summary>
    public class LineIntersects
    {
        protected LineIntersects() { }

        #region 判断线段是否相交
        /// <summary>
        /// Checks only the first outline in the list: it must be closed (first point equals last),
        /// then its edges are tested pairwise for crossings. An empty list, or an empty first
        /// array, throws.
        /// </summary>
        public string CheckLineIntersects(List<Point[]> listPoint)
        {
            int count = 0;
            int len = listPoint[0].Length;
            if (listPoint[0][0].X != listPoint[0][len - 1].X
                || listPoint[0][0].Y != listPoint[0][len - 1].Y)
            {
                return "第一组坐标与最后一组坐标不相同，图形未闭合！";
            }
            else
            {
                // Drops the repeated closing point, so a closed outline of 5 points gives 4
                // distinct vertices.
                Point[] pnts = new Point[len - 1];
                for (int a = 0; a < len; a++)
                {
                    if (a == len - 1)
                    {
                        break;
                    }

                    pnts[a].X = listPoint[0][a].X;
                    pnts[a].Y = listPoint[0][a].Y;
                }

                // With three or fewer vertices, no two edges are non-adjacent, so the count stays
                // 0.
                if (pnts.Length > 3)
                {
                    for (int i = 0; i < pnts.Length; i++)
                    {
                        List<Point> myPoint = new List<Point>();
                        // Starting two vertices ahead skips edge i itself and the edge that
                        // follows it, since those share a vertex.
                        int m = i + 2;
                        for (int j = 0; j < pnts.Length - 2; j++)
                        {
                            // Indexes wrap around, so edges near the end are paired with vertices
                            // from the start.
                            if (m + j < pnts.Length)
                                myPoint.Add(pnts[m + j]);
                            else
                                myPoint.Add(pnts[m + j - pnts.Length]);
                        }

                        for (int n = 0; n < myPoint.Count; n++)
                        {
                            // myPoint holds Length-2 points, which form Length-3 edges; the last
                            // point starts no edge.
                            if (n < myPoint.Count - 1)
                            {
                                int next;
                                // The edge from the last vertex closes back to vertex 0.
                                if (i + 1 == pnts.Length)
                                    next = 0;
                                else
                                    next = i + 1;

                                string line = GetIntersectMsg(pnts[i], pnts[next], myPoint[n], myPoint[n + 1]);
                                if (!string.IsNullOrEmpty(line))
                                    count++;
                            }
                        }
                    }
                }

                // Each crossing is found once from each of its two edges, so the total is halved.
                // For example, 2 hits give "1组线相交".
                return (count / 2) + "组线相交";
            }
        }

        /// <summary>
        /// Returns text naming both segments when they cross, or an empty string otherwise; the
        /// caller only checks whether it is empty.
        /// </summary>
        private string GetIntersectMsg(Point As, Point Ae, Point Bs, Point Be)
        {
            bool intersect = Intersect(As, Ae, Bs, Be);
            if (intersect)
                return GetErrorMsg(As, Ae) + "与" + GetErrorMsg(Bs, Be) + "相交";
            else
                return "";
        }

        /// <summary>
        /// 判断线段AB是否与线段CD相交
        /// </summary>
        /// <param name="As">A点坐标</param>
        /// <param name="Ae">B点坐标</param>
        /// <param name="Bs">C点坐标</param>
        /// <param name="Be">D点坐标</param>
        /// <returns>是否相交</returns>
        private bool Intersect(Point As, Point Ae, Point Bs, Point Be)
        {
            // Uses (-1,-1) as the "no intersection" marker, so a real crossing at exactly (-1,-1)
            // is reported as none.
            bool intersect = false;
            int x = -1, y = -1;
            //First:求出线AB和线CD的交点坐标（x，y）
            GetLineIntersect(ref x, ref y, As, Ae, Bs, Be);
            if (x == -1 && y == -1)
                intersect = false;
            else
            {
                //前面求出交点为（x,y）,如果线段AB包含交点坐标(x,y),且线段CD包含交点坐标(x,y),证明
                //交点同时在AB和CD两条线段上，证明相交返回true，
                if (LineContainsPoint(x, y, As, Ae) && LineContainsPoint(x, y, Bs, Be))
                {
                    intersect = true;
                }
            }

            return intersect;

        }

        /// <summary>
        /// 两条线段的交点
        /// </summary>
        /// <param name="x">out:x坐标</param>
        /// <param name="y">out:y坐标</param>
        /// <param name="As">线段A起点坐标</param>
        /// <param name="Ae">线段A终点坐标</param>
        /// <param name="Bs">线段B起点坐标</param>
        /// <param name="Be">线段B终点坐标</param>
        private void GetLineIntersect(ref int x, ref int y, Point As, Point Ae, Point Bs, Point Be)
        {
            decimal a_k = 0, a_b = 0, b_k = 0, b_b = 0;
            bool flagA = GetLinekb(ref a_k, ref a_b, As, Ae);
            bool flagB = GetLinekb(ref b_k, ref b_b, Bs, Be);
            if (flagA && flagB)
            {
                //a_k==b_k:AB线段平行CD线段
                if (a_k == b_k)
                {
                    x = -1; y = -1;
                }
                else //AB线段和CD线段为两条相交的线
                {
                    // Solving a_k*x+a_b = b_k*x+b_b gives x; y comes from the exact x, and both are
                    // rounded only then. A crossing beyond the int range lies on neither segment.
                    decimal exactX = (a_b - b_b) / (b_k - a_k);
                    if (Math.Abs(exactX) > int.MaxValue || Math.Abs(exactX * a_k + a_b) > int.MaxValue)
                    {
                        x = -1; y = -1;
                        return;
                    }
                    x = (int)Math.Round(exactX);
                    y = (int)Math.Round(exactX * a_k + a_b);
                }
            }
            else
            {
                if (!flagA && !flagB) //两条线都为垂直线，两线段平行
                {
                    x = -1; y = -1;
                }
                else if (flagA && !flagB)
                {
                    // When CD is vertical, the crossing lies at CD's x on line AB.
                    x = Bs.X;
                    // Here the cast truncates instead of rounding, unlike the general case above.
                    // A crossing beyond the int range lies on neither segment.
                    if (Math.Abs(a_k * x + a_b) > int.MaxValue) { x = -1; y = -1; }
                    else y = (int)(a_k * x + a_b);
                }
                else if (!flagA && flagB)
                {
                    x = As.X;
                    if (Math.Abs(b_k * x + b_b) > int.MaxValue) { x = -1; y = -1; }
                    else y = (int)(b_k * x + b_b);
                }
            }
        }

        /// <summary>
        /// 判断线段是否包含某点
        /// </summary>
        /// <param name="x">x坐标</param>
        /// <param name="y">y坐标</param>
        /// <param name="pStart">线段起点</param>
        /// <param name="pEnd">线段终点</param>
        /// <returns>true:线段包含该点；false:线段不包含该点</returns>
        private bool LineContainsPoint(int x, int y, Point pStart, Point pEnd)
        {
            // A point lies on the segment when its distances to both ends add up to the segment
            // length. The sum may exceed it by less than one unit, a tolerance for the rounded
            // intersection.
            double d1 = GetDistance(pStart.X, pStart.Y, pEnd.X, pEnd.Y);
            double d2 = GetDistance(x, y, pStart.X, pStart.Y);
            double d3 = GetDistance(x, y, pEnd.X, pEnd.Y);
            if (d2 + d3 - d1 < 1)
                return true;
            else
                return false;
        }

        private double GetDistance(int A_x, int A_y, int B_x, int B_y)
        {
            // The squares are taken in double, so large coordinate differences do not overflow.
            int dx = Math.Abs(B_x - A_x);
            int dy = Math.Abs(B_y - A_y);
            return Math.Sqrt((double)dx * dx + (double)dy * dy);
        }

        /// <summary>
        /// 获取线段的斜率和截距
        /// </summary>
        /// <param name="k">线段斜率</param>
        /// <param name="b">线段截距</param>
        /// <param name="sPoint">线段起点</param>
        /// <param name="ePoint">线段终点</param>
        /// <returns>TRUE表示线段斜率已定义,FALSE表示斜率未定义</returns>
        private bool GetLinekb(ref decimal k, ref decimal b, Point sPoint, Point ePoint)
        {
            // A vertical segment has no slope; callers handle it through the false return.
            if ((ePoint.X - sPoint.X) != 0)
            {
                k = (decimal)(ePoint.Y - sPoint.Y) / (ePoint.X - sPoint.X);
                // The intercept comes from the end point; it is exact in decimal for the slope as
                // computed.
                b = ePoint.Y - ePoint.X * k;
                return true;
            }
            else
                return false;

        }

        private string GetErrorMsg(Point s, Point e)
        {
            return "(" + s.X + "," + s.Y + ")" + ",(" + e.X + "," + e.Y + ")";
        }
        #endregion

        /// <summary>
        /// 单列
        /// </summary>
        public static LineIntersects Instance = new LineIntersects();
    }
}
