/*
 * Extension methods for Revit levels: ordering two levels by elevation, picking the level a height
 * falls on or is nearest to from a list, looking levels up by name or id, resolving the level an
 * element belongs to, and testing whether anything still uses a level. The list methods expect
 * listLevel sorted by ascending elevation, as GetLevels returns it. They build on each other:
 * GetLevel(dZ, out offset) feeds GetLevel(dZ, out top), which feeds GetNearLevel, which feeds
 * GetTopDownLevel. Comparisons of doubles go through the IsEqual, IsThanEq, IsLessEq, IsThan and
 * NearValue helpers.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using QUAVADOR.DotNetUtils.Extend;
using QUAVADOR.RevitUtils.Extends;

namespace ZENTANOR.RevitBaseDll.Extends
{
    public static class LevelExtend
    {

        /// <summary>
        /// 楼层直接的比较方法
        /// </summary>
        /// <param name="level1"></param>
        /// <param name="level2"></param>
        /// <returns></returns>
        public static int CompareTo(this Level level1, Level level2)
        {
            // Elevations that pass IsEqual count as the same level and give 0.
            if (level1.Elevation.IsEqual(level2.Elevation))
            {
                return 0;
            }
            return level1.Elevation > level2.Elevation ? 1 : -1;
        }

        /// <summary>
        /// 获得可能的楼层
        /// </summary>
        /// <param name="listLevel">楼层集合</param>
        /// <param name="dZ">标高字符</param>
        /// <param name="dOffset">偏移值</param>
        /// <returns></returns>
        public static Level GetLevel(this List<Level> listLevel, double dZ, out double dOffset)
        {
            // The scan runs from the highest level down to index 1 and stops at the first level
            // whose elevation dZ passes IsThanEq against. Index 0 is the fallback, so a height
            // below all levels maps to the lowest one with a negative offset. Example: for
            // elevations 0, 3000 and 6000 and dZ 4500, the scan tests 6000, stops at 3000 and sets
            // dOffset to 1500. An empty list throws.
            Level level = listLevel[0];
            for (var i = (listLevel.Count - 1); i > 0; i--)
            {
                var temp = listLevel[i];
                if (dZ.IsThanEq(temp.Elevation))
                {
                    level = temp;
                    break;
                }
            }
            dOffset = dZ - level.Elevation;
            return level;
        }

        public static Level GetLevel(this List<Level> listLevel, double dZ, out Level top)
        {
            Level level = null;
            top = null;
            double dOffset = 0;
            level = listLevel.GetLevel(dZ, out dOffset);
            var index = listLevel.IndexOf(level);
            // Top is the next level up. For the highest level, top is that same level, which
            // GetNearLevel and GetTopDownLevel depend on.
            if (index < (listLevel.Count - 1))
            {
                top = listLevel[index + 1];
            }
            else
            {
                top = level;
            }

            return level;

        }

        public static Level GetNearLevel(this List<Level> listLevel, double dZ, out double dOffset)
        {
            Level retLevel = null;
            Level topLevel = null;
            Level level = listLevel.GetLevel(dZ, out topLevel);
            // Whichever of the two elevations is nearer wins, so the offset can be negative.
            // Example: for levels 0, 3000 and 6000 and dZ 5000, level is 3000 and top is 6000.
            // 6000 is nearer, so dOffset is -1000.
            var nearElevation = dZ.NearValue(topLevel.Elevation, level.Elevation);
            if (nearElevation.IsEqual(topLevel.Elevation))
            {
                retLevel = topLevel;
            }
            else
            {
                retLevel = level;
            }

            dOffset = dZ - retLevel.Elevation;

            return retLevel;
        }

        /// <summary>
        /// 通过楼层名称来查找楼层
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="strLevelName">楼层名称</param>
        /// <returns></returns>
        public static Level GetLevel(this Document doc, string strLevelName)
        {
            var levels = doc.GetLevels();
            // The name match is exact. Null is returned when no level has that name.
            return levels.FirstOrDefault(leve => leve.Name == strLevelName);
        }

        /// <summary>
        /// 通过Id获取楼层
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public static Level GetLevel(this Document doc, ElementId id)
        {
            // Null is returned when the id does not resolve to a Level.
            return doc.GetElement(id) as Level;
        }

        public static Level GetLevel(this Element element)
        {
            // The fallbacks run in order: LevelId, then GetRefLevel, then the schedule-level
            // parameter, then the start-level parameter, then for family instances the
            // family-level parameter, then GetRefLevel again. The first one that is not null wins,
            // and the result is null if all fail.
            Level level = element.Document.GetElement(element.LevelId) as Level;

            if (level == null) level = element.GetRefLevel();
            if (level == null) level = element.GetParameterElement(BuiltInParameter.SCHEDULE_LEVEL_PARAM) as Level;
            if (level == null) level = element.GetParameterElement(BuiltInParameter.RBS_START_LEVEL_PARAM) as Level;

            if (level == null && element is FamilyInstance)
            {
                ElementId refHostLevelId =
                    element.GetParameterElementId(BuiltInParameter.FAMILY_LEVEL_PARAM);
                level = element.Document.GetElement(refHostLevelId) as Level;
            }

            if (level == null)
            {
                level = element.GetRefLevel();
            }
            return level;
        }

        /// <summary>
        /// 得到整个项目或模型中的楼层
        /// </summary>
        /// <returns></returns>
        public static List<Level> GetLevels(this Document doc)
        {
            // The ascending-elevation order set here is the order that the list-based methods rely
            // on.
            return doc.FilterElements<Level>().OrderBy(p => p.Elevation).ToList();
        }

        public static List<Level> GetLevels2(this Document doc)
        {
            var levels = doc.GetLevels();
            // Reverse works on the newly built list, so GetLevels2 returns levels from highest to
            // lowest.
            levels.Reverse();
            return levels;
        }

        /// <summary>
        /// 获得所有楼层类型
        /// </summary>
        /// <returns></returns>
        public static List<LevelType> GetLevelTypes(this Document doc)
        {
            return doc.FilterElements<LevelType>();
        }

        public static LevelType GetLevelType(this Document doc, string strName)
        {
            LevelType retLevelType = null;
            var levelTypes = doc.GetLevelTypes();
            // The first exact name match is returned, or null when none matches.
            var index = levelTypes.FindIndex(p => p.Name == strName);
            if (index > -1)
            {
                retLevelType = levelTypes[index];
            }

            return retLevelType;
        }

        /// <summary>
        /// 判断标高是否被使用了
        /// </summary>
        /// <param name="level"></param>
        /// <returns></returns>
        public static bool IsUsed(this Level level)
        {
            var allElems = level.Document.GetAllElements(false);
            // Elements without a resolvable level are dropped first, so the final Exists can read
            // GetLevel().Id without a null check.
            allElems.RemoveAll(p => p.GetLevel() == null);
            // Columns get an extra check because they can use the level as their top or base as
            // well as their own level. Any match returns true before the general check.
            var columns = allElems.FindAll(p => p.IsStColumn() || p.IsAcColumn());
            if (columns.Count > 0)
            {
                foreach (var item in columns)
                {
                    var instance = item as FamilyInstance;
                    if (instance == null) continue;
                    var topLevel = instance.GetTopLevel();
                    if (topLevel != null)
                    {
                        if (topLevel.IsEqual(level))
                        {
                            return true;
                        }
                    }
                    var baseLevel = instance.GetBaseLevel();
                    if (baseLevel != null)
                    {
                        if (baseLevel.IsEqual(level))
                        {
                            return true;
                        }
                    }
                }
            }
            return allElems.Exists(p => p.GetLevel().Id.IsEqual(level.Id));
        }

        /// <summary>
        /// 获得与指定离得最近的上层与下层平面
        /// </summary>
        /// <param name="levels"></param>
        /// <param name="dz"></param>
        /// <param name="topLevel"></param>
        /// <param name="downLevel"></param>
        public static void GetTopDownLevel(this List<Level> levels, double dz, out Level topLevel, out Level downLevel)
        {
            topLevel = null;
            downLevel = null;
            double dOffset = 0;
            // For a non-empty list, nearLevel is never null, and an empty list throws inside
            // GetLevel.
            Level nearLevel = levels.GetNearLevel(dz, out dOffset);
            if (nearLevel != null)
            {
                var index = levels.IndexOf(nearLevel);
                // At or below the near level, that level becomes top and the one below becomes
                // down. Example: for levels 0, 3000 and 6000 and dz 5000, near is 6000, so top is
                // 6000 and down is 3000. At the lowest level, both outputs are the same level.
                if ((dz.IsLessEq(nearLevel.Elevation)))
                {
                    topLevel = nearLevel;
                    if (index > 0)
                       downLevel = levels[index - 1];
                    else downLevel = nearLevel;
                }

                // Above the near level, that level becomes down and the next one becomes top.
                // Example: for dz 3200, down is 3000 and top is 6000. At the highest level, both
                // outputs are the same level.
                if (dz.IsThan(nearLevel.Elevation))
                {
                    downLevel = nearLevel;
                    if (index < (levels.Count - 1))
                        topLevel = levels[index + 1];
                    else topLevel = nearLevel;
                }
            }
        }

        /// <summary>
        /// 获得两个楼层之间(包括两个楼层)的楼层
        /// </summary>
        /// <param name="levels"></param>
        /// <param name="minElv"></param>
        /// <param name="maxElv"></param>
        /// <returns></returns>
        public static List<Level> GetMiddleLevels(this List<Level> levels, double minElv, double maxElv)
        {
            List<Level> middleLevels = new List<Level>();
            // StartIndex is the first level at or above minElv, and endIndex is the last level at
            // or below maxElv. Example: for levels 0, 3000, 6000 and 9000 with a range of 2000 to
            // 6000, the indices are 1 and 2, giving [3000, 6000]. When either search finds
            // nothing, or the range falls between two levels, the result is an empty list.
            var startIndex = levels.FindIndex(p => p.Elevation.IsThanEq(minElv));
            var endIndex = levels.FindLastIndex(p => p.Elevation.IsLessEq(maxElv));
            if (startIndex >= 0 && endIndex < levels.Count && startIndex <= endIndex)
            {
                for (var i = startIndex; i <= endIndex; i++)
                {
                    middleLevels.Add(levels[i]);
                }
            }

            return middleLevels;
        }



    }
}
