/*
 * Walks a chain of lines that share end points, starting from a point and stepping along each line
 * to its other end. GetPosition finds which end of a line a point sits on, and GetFirstPoint uses
 * it repeatedly until no unused line touches the current point or the caller's condition stops the
 * walk.
 */
using Autodesk.Revit.DB;
using QUAVADOR.RevitUtils.Extends;
using System;
using System.Collections.Generic;
using System.Linq;

namespace QUAVADOR.RevitUtils.Utils
{
    /// <summary>
    /// 直线工具
    /// </summary>
    public static class LineUtil
    {
        /// <summary>
        /// 判断点在直线的开始或结束端点
        /// </summary>
        /// <param name="line"></param>
        /// <param name="point"></param>
        /// <returns>0：起点 1：终点 -1：不相交</returns>
        public static int GetPosition(Line line, XYZ point)
        {

            // The start is tested first, so a line whose two ends both equal the point reports 0.
            if (line.StartPoint().IsEqual(point))
            {
                return 0;
            }
            else if (line.EndPoint().IsEqual(point))
            {
                return 1;
            }
            return -1;
        }

        /// <summary>
        /// 查找点的临近边界点
        /// </summary>
        /// <param name="lines">直线集合</param>
        /// <param name="start">点</param>
        /// <param name="breakCondition">中断条件,返回true表示中断</param>
        /// <returns>下一个点</returns>
        public static XYZ GetFirstPoint(List<Line> lines, XYZ start, Func<XYZ, bool> breakCondition)
        {
            // Each line is used at most once, which stops the walk from going back along the line
            // it just arrived on.
            var usedLines = new List<Line>();
            var currentPoint = start;
            bool found = false;
            //如果一个点存在问题或一圈就绕回来了，那么终止
            do
            {
                found = false;
                for (var k = 0; k < lines.Count; k++)
                {
                    var tempLine = lines[k];
                    if (usedLines.Any(e => e == tempLine))
                    {
                        continue;
                    }
                    var position = GetPosition(tempLine, currentPoint);
                    if (position == -1)
                    {
                        continue;
                    }
                    found = true;
                    if (position == 0)
                    {
                        currentPoint = tempLine.EndPoint();
                    }
                    else if (position == 1)
                    {
                        currentPoint = tempLine.StartPoint();
                    }
                    usedLines.Add(tempLine);
                    break;
                }
            } while (found && !breakCondition(currentPoint));
            return currentPoint;
        }
    }
}
