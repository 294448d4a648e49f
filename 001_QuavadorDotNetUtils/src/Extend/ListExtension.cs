using System;
using System.Collections.Generic;
using System.Linq;

namespace QUAVADOR.DotNetUtils.Extend
{
    /// <summary>
    /// 数组 块切分
    /// </summary>
    public static class ListExtension
    {
        /// <summary>
        /// 列表分块
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source"></param>
        /// <param name="blcokNum"></param>
        /// <returns></returns>
        public static List<List<T>> SplitBlock<T>(this List<T> source,int blcokNum)
        {
            // A block size below 1 is rejected, so the Math.Abs calls below never change the
            // value.
            if (blcokNum < 1)
            {
                throw new Exception($"{nameof(blcokNum)}必须大于0");
            }
            //数组容器
            var reList = new List<List<T>>();
            //能分成 n 个块
            int num = source.Count / Math.Abs(blcokNum);
            //还余下的部分
            var leftNum = source.Count % Math.Abs(blcokNum);

            //切分
            for (int i = 0; i < num; i++)
            {
                reList.Add(new List<T>(source.GetRange(blcokNum * i, blcokNum)));
            }

            //切分剩余
            List<T> tmpL = null;
            // Leftover items fewer than half a block, rounded up, are added to the last block;
            // otherwise they form their own block. For example, 10 items in blocks of 4 give
            // [4][4][2], because 2 is not below 2, and 9 items give [4][5].
            if (leftNum < (int)Math.Ceiling(blcokNum / 2d))
            {
                //小于 1/2 合并到 上一个list中
                var tmpL2= reList.LastOrDefault();
                // With fewer items than one block, an empty list is created to hold them. An empty
                // source therefore yields one empty block.
                if (tmpL2 == null)
                {
                    tmpL2 = new List<T>();
                    reList.Add(tmpL2);
                }
                tmpL = tmpL2;
            }
            else
            {
                //大于 1/2 单独做一块
                var tmpL2 = new List<T>();
                reList.Add(tmpL2);
                tmpL = tmpL2;//单独的一块
            }

            tmpL.AddRange(source.GetRange(num * blcokNum, leftNum));

            return reList;
        }
    }
}
