/*
 * Extension methods on the Revit Document that find elements through FilteredElementCollector
 * queries, build spatial Outlines from levels, create or look up text note and dimension types,
 * wrap ElementTransformUtils, and build schedules. Most GetElements overloads end in
 * FilterElements(ElementFilter), which runs a new whole-document collector each time, so no state
 * is kept between calls. Level-range queries pass through GetLevels, then CreateOutline, then
 * GetElements(Outline). Dimension creation asks GetReferenceDetail for one new detail or model
 * curve per point to act as a reference, so those calls add elements and need an open transaction.
 * CreateViewSchedule opens its own transaction.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using QUAVADOR.DotNetUtils;
using QUAVADOR.DotNetUtils.Extend;
using QUAVADOR.RevitAPI;
using QUAVADOR.RevitUtils.MEP;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace QUAVADOR.RevitUtils.Extends
{
  /// <summary>
  /// Apart from GetDimensionConfig(DimensionType), GetReferences(Dimension) and the private
  /// helpers, every method here extends Document, and many are thin overloads that share the same
  /// collector helpers further down.
  /// </summary>
  public static class DocumentExtend
  {
    /// <summary>
    /// 标题
    /// </summary>
    /// <param name="doc"></param>
    /// <returns></returns>
    public static string GetShortTitle(this Document doc)
    {
      // The short form keeps the first 12 characters, adds "...", and puts the extension back on.
      // For example, "ProjectAlpha_Building_01.rvt" is cut to "ProjectAlpha_Building_01" (24
      // characters) and returned as "ProjectAlpha....rvt". A title of 15 characters or fewer after
      // stripping is returned as the unmodified doc.Title, extension included.
      string strTitle = doc.Title;
      var strExtension = Path.GetExtension(strTitle);
      if (strExtension != null && strExtension.Length > 0)
      {
        // Path.GetExtension normally returns the dot already; this only adds one if it is missing,
        // so IndexOf below searches for the dotted form.
        if (!strExtension.StartsWith(".")) strExtension = "." + strExtension;
        // IndexOf finds the first occurrence, and iIndex must be above zero, so a title that
        // begins with the extension text is left uncut.
        var iIndex = strTitle.IndexOf(strExtension);
        if (iIndex > 0) strTitle = strTitle.Substring(0, iIndex);
      }
      if (strTitle.Length > 15)
      {
        if (strExtension != null && strExtension.Length > 0) return strTitle.Substring(0, 12) + "..." + strExtension;
        else return strTitle.Substring(0, 12) + "...";
      }
      else return doc.Title;
    }

    /// <summary>
    /// 获取名称
    /// </summary>
    /// <param name="doc"></param>
    /// <returns></returns>
    public static string GetPathNameOrTitle(this Document doc)
    {
      // PathName is empty for a document that has never been saved, so the title is returned in
      // that case.
      if (string.IsNullOrEmpty(doc.PathName)) return doc.Title;
      else
        return doc.PathName;
    }

    /// <summary>
    /// 获取所有构件
    /// </summary>
    /// <param name="doc"></param>
    /// <param name="isContainElementType"></param>
    /// <returns></returns>
    public static List<Element> GetAllElements(this Document doc, bool isContainElementType = false)
    {
      // With element types requested, a type collector and an instance collector are merged with
      // UnionWith, so the list holds both kinds. Without them, only instances are returned.
      if (isContainElementType)
      {
        var filter1 = new FilteredElementCollector(doc).WhereElementIsElementType();
        var filter2 = new FilteredElementCollector(doc).WhereElementIsNotElementType();
        var filter = filter1.UnionWith(filter2);
        return filter.ToElements().ToList();
      }
      else
      {
        var filter = new FilteredElementCollector(doc).WhereElementIsNotElementType();
        return filter.ToElements().ToList();
      }
    }

    /// <summary>
    /// 根据轴网,标高和名称创建box
    /// </summary>
    /// <param name="doc"></param>
    /// <returns></returns>
    public static List<Element> GetGeomElements(this Document doc)
    {
      // The cube spans minus to plus halfSize on all three axes after ToApi, centred on the
      // origin. Only elements with a bounding box that meets it pass the bounding-box filter
      // behind GetElements(Outline).
      var halfSize = 1e6;
      halfSize = halfSize.ToApi();
      XYZ startPoint = new XYZ(-halfSize, -halfSize, -halfSize);
      XYZ endPoint = new XYZ(halfSize, halfSize, halfSize);
      Outline geomOutline = new Outline(startPoint, endPoint);
      return doc.GetElements(geomOutline);
    }

    /// <summary>
    /// 创建范围Outline
    /// </summary>
    /// <param name="doc"></param>
    /// <param name="baseLevel"></param>
    /// <param name="topLevel"></param>
    /// <param name="baseOffset"></param>
    /// <param name="topOffset"></param>
    /// <returns></returns>
    public static Outline CreateOutline(this Document doc, Level baseLevel, Level topLevel, double baseOffset, double topOffset)
    {
      // When both levels are the same, the band is widened to one storey using the
      // elevation-sorted list from GetLevels. Example with levels L1 (0), L2 (3000), L3 (6000):
      // base=top=L1 has index 0, so top becomes L2; base=top=L2 has index 1, so base becomes L1
      // and the band is L1 to L2. With a single level, levelList[1] is out of range and throws. A
      // level not in the list (index -1) leaves both unchanged.
      if (baseLevel.IsEqual(topLevel))
      {
        // 相等情况下,就为上一层Level
        var levelList = doc.GetLevels();
        var baseLevelIndex = levelList.FindIndex(p => p.IsEqual(baseLevel));
        if (baseLevelIndex == 0) { topLevel = levelList[baseLevelIndex + 1]; }
        if (baseLevelIndex > 0) { baseLevel = levelList[baseLevelIndex - 1]; }
      }
      // The XY extent is made very large so that only the Z limits restrict the outline in
      // practice.
      double halfSize = (9.999999999e+9).ToApi();
      var bo = baseOffset.ToApi();
      var to = topOffset.ToApi();
      // Z runs from base elevation plus the converted baseOffset to top elevation plus the
      // converted topOffset. GetElements(Level, Level) passes 10 and -10, which pulls both ends of
      // the band inward.
      var start = new XYZ(-halfSize, -halfSize, baseLevel.Elevation + bo);
      var end = new XYZ(halfSize, halfSize, topLevel.Elevation + to);
      return new Outline(start, end);
    }


    /// <summary>
    /// 创建一个可用的过滤器
    /// </summary>
    /// <param name="doc"></param>
    /// <returns></returns>
    public static ElementFilter CreateAvailablyFilter(this Document doc)
    {
      // Every category filter is built inverted, and they are joined with AND, so an element
      // passes only if it belongs to none of the listed categories. The list matches the
      // Architectural branch of the overload that takes a ViewDisciplineT.
      return new LogicalAndFilter(new List<ElementFilter>()
      {
        new ElementCategoryFilter((BuiltInCategory)(-2000535), true),
        new ElementCategoryFilter((BuiltInCategory)(-2000500), true),
        new ElementCategoryFilter((BuiltInCategory)(-2000279), true),
        new ElementCategoryFilter((BuiltInCategory)(-2000278), true),
        new ElementCategoryFilter(BuiltInCategory.OST_Grids, true),
        new ElementCategoryFilter(BuiltInCategory.OST_SharedBasePoint, true),
        new ElementCategoryFilter(BuiltInCategory.OST_ProjectBasePoint, true),
        new ElementCategoryFilter((BuiltInCategory)(-2009645), true)
      });
    }

    /// <summary>
    /// 获取可用的构件
    /// </summary>
    /// <param name="doc"></param>
    /// <param name="levelBase"></param>
    /// <param name="levelTop"></param>
    /// <param name="baseOffset"></param>
    /// <param name="topOffset"></param>
    /// <returns></returns>
    public static List<Element> GetAvailablyElements(this Document doc, Level levelBase, Level levelTop, double baseOffset, double topOffset, ViewDisciplineT viewDisciplineT)
    {
      // Elements whose bounding boxes meet the level band and that pass the discipline filter are
      // returned together in one collector pass through GetElements(Outline, ElementFilter).
      var filterOutline = doc.CreateOutline(levelBase, levelTop, baseOffset, topOffset);
      var filter = doc.CreateAvailablyFilter(viewDisciplineT);
      return doc.GetElements(filterOutline, filter);
    }

    /// <summary>
    /// 创建一个可用的过滤器
    /// </summary>
    /// <param name="doc"></param>
    /// <param name="viewDisciplineT"></param>
    /// <returns></returns>
    public static ElementFilter CreateAvailablyFilter(this Document doc, ViewDisciplineT viewDisciplineT)
    {
      // Architectural works by exclusion: an AND of inverted category filters keeps everything
      // outside the listed categories. Any other discipline works by inclusion: an OR of
      // non-inverted filters keeps only the listed categories.
      if (viewDisciplineT == ViewDisciplineT.Architectural)
      {
        return new LogicalAndFilter(new List<ElementFilter>()
        {
          new ElementCategoryFilter((BuiltInCategory)(-2000535), true),
          new ElementCategoryFilter((BuiltInCategory)(-2000500), true),
          new ElementCategoryFilter((BuiltInCategory)(-2000279), true),
          new ElementCategoryFilter((BuiltInCategory)(-2000278), true),
          new ElementCategoryFilter(BuiltInCategory.OST_Grids, true),
          new ElementCategoryFilter(BuiltInCategory.OST_SharedBasePoint, true),
          new ElementCategoryFilter(BuiltInCategory.OST_ProjectBasePoint, true),
          new ElementCategoryFilter((BuiltInCategory)(-2009645), true)
        });
      }
      else
      {
        return new LogicalOrFilter(new List<ElementFilter>()
        {
          new ElementCategoryFilter((BuiltInCategory)(-2009030)),
          new ElementCategoryFilter((BuiltInCategory)(-2009040)),
          new ElementCategoryFilter((BuiltInCategory)(-2006090)),
          new ElementCategoryFilter((BuiltInCategory)(-2006110)),
          new ElementCategoryFilter(BuiltInCategory.OST_StructuralColumns),        // 结构柱
          new ElementCategoryFilter((BuiltInCategory)(-2005018)),
          new ElementCategoryFilter(BuiltInCategory.OST_StructuralFraming),
          new ElementCategoryFilter((BuiltInCategory)(-2000995)),
          new ElementCategoryFilter((BuiltInCategory)(-2001321)),
          new ElementCategoryFilter((BuiltInCategory)(-2001327)),
          new ElementCategoryFilter((BuiltInCategory)(-2005015)),
          new ElementCategoryFilter((BuiltInCategory)(-2001354)),
          new ElementCategoryFilter((BuiltInCategory)(-2001355)),
          new ElementCategoryFilter((BuiltInCategory)(-2001336)),
          new ElementCategoryFilter(BuiltInCategory.OST_Floors),
          new ElementCategoryFilter((BuiltInCategory)(-2000898)),
          new ElementCategoryFilter((BuiltInCategory)(-2005026)),
          new ElementCategoryFilter(BuiltInCategory.OST_Walls),
          new ElementCategoryFilter((BuiltInCategory)(-2005011)),
          new ElementCategoryFilter(BuiltInCategory.OST_GenericModel),
          new ElementCategoryFilter(BuiltInCategory.OST_GenericModel),
        });
      }
    }


    /// <summary>
    /// 获取可用的构件
    /// </summary>
    /// <param name="doc"></param>
    /// <param name="levelBase"></param>
    /// <param name="levelTop"></param>
    /// <param name="baseOffset"></param>
    /// <param name="topOffset"></param>
    /// <param name="allElements"></param>
    /// <returns></returns>
    public static List<Element> GetAvailablyElements(this Document doc, Level levelBase, Level levelTop, double baseOffset, double topOffset, ViewDisciplineT viewDisciplineT, out List<Element> allElements)
    {
      // allElements is cleared first so the out parameter is assigned even if CreateOutline throws
      // partway.
      allElements = null;
      var filterOutline = doc.CreateOutline(levelBase, levelTop, baseOffset, topOffset);
      var filter = doc.CreateAvailablyFilter(viewDisciplineT);
      // allElements holds every element meeting the band with no category restriction. The return
      // value is the subset that also passes the discipline filter, which costs a second collector
      // pass over the same outline.
      allElements = doc.GetElements(filterOutline, 0d);
      return doc.GetElements(filterOutline, filter);
    }

    #region 墙或台阶
    /// <summary>
    /// 墙是否有扫略或台阶
    /// </summary>
    /// <param name="doc"></param>
    /// <param name="wall"></param>
    /// <returns></returns>
    public static double GetWallSweepOrSteps(this Document doc, Wall wall, out double h)
    {
      // Every WallSweep in the document is scanned, and any sweep whose host ids include the wall
      // sets h. When several sweeps host on the wall, the last one found wins. The parameter read
      // in millimetres is kept as-is when it is 0; otherwise 0.5 is subtracted, so 150 becomes
      // 149.5. The return value equals h, and it is 0 when no sweep matches.
      h = 0;
      var wallSweepList = doc.FilterElements<WallSweep>();
      var rampInstanceElements = doc.FilterElements<FamilyInstance>().Where(p => p.Symbol.Name.Contains("坡道")).ToList();
      if (wallSweepList.Count > 0)
      {
        foreach (var wallSweep in wallSweepList)
        {
          var hostIdSet = wallSweep.GetHostIds().ToList();
          foreach (var hostId in hostIdSet)
          {
            // Ids are compared by IntegerValue, so any sweep listing this wall among several hosts
            // still counts.
            if (hostId.IntegerValue == wall.Id.IntegerValue)
            {
              var result = wallSweep.GetParameterDoubleMm((BuiltInParameter)(-1012802));
              if (result == 0) h = result;
              else h = result - 0.5;
            }
          }
        }
      }
      return h;
    }

    /// <summary>
    /// 墙是否有扫略或战台阶
    /// </summary>
    /// <param name="doc"></param>
    /// <param name="wall"></param>
    /// <returns></returns>
    public static double GetWallSweepOrStairs(this Document doc, Wall wall, out double h)
    {
      // h and the return value are worked out exactly as in GetWallSweepOrSteps: the last sweep
      // hosted on the wall wins, and a non-zero parameter value is reduced by 0.5.
      h = 0;
      var wallSweepList = doc.FilterElements<WallSweep>();
      var rampInstanceElements = doc.FilterElements<FamilyInstance>().Where(p => p.Symbol.Family.Name.Contains("台阶")).ToList();
      if (wallSweepList.Count > 0)
      {
        foreach (var wallSweep in wallSweepList)
        {
          var hostIdSet = wallSweep.GetHostIds().ToList();
          foreach (var hostId in hostIdSet)
          {
            if (hostId.IntegerValue == wall.Id.IntegerValue)
            {
              var result = wallSweep.GetParameterDoubleMm((BuiltInParameter)(-1012802));
              if (result == 0) h = result;
              else h = result - 0.5;
            }
          }
        }
      }
      return h;
    }

    #endregion
    #region 墙或梁

    /// <summary>
    /// 获取墙或梁
    /// </summary>
    /// <param name="doc"></param>
    /// <returns></returns>
    public static List<Element> GetWallOrBeams(this Document doc)
    {
      // Walls of any kind are accepted, and family instances only when their structural type is
      // Beam.
      var wallFilter = new ElementClassFilter(typeof(Wall));
      var fiFilter = new ElementClassFilter(typeof(FamilyInstance));
      var estFilter = new ElementStructuralTypeFilter(Autodesk.Revit.DB.Structure.StructuralType.Beam);
      var fiestFilter = new LogicalAndFilter(fiFilter, estFilter);
      var filt = new LogicalOrFilter(wallFilter, fiestFilter);
      // The view-scoped collector limits the result to elements visible in the active view, not
      // the whole model.
      return doc.GetElements(doc.ActiveView, filt);
    }

    #endregion


    /// <summary>
    /// 获得分类
    /// </summary>
    /// <param name="doc"></param>
    /// <param name="category"></param>
    /// <returns></returns>
    public static Category GetCategory(this Document doc, BuiltInCategory category)
    {
      try
      {
        // Any exception from the category lookup is written to the console and null is returned,
        // so callers must check for null.
        return doc.Settings.Categories.get_Item(category);
      }
      catch (Exception ex)
      {
        Console.WriteLine(ex.Message);
      }
      return null;
    }


    /// <summary>
    /// 获取重叠的构件分组
    /// </summary>
    /// <param name="doc"></param>
    /// <param name="category"></param>
    /// <returns></returns>
    public static List<List<Element>> GetOverlapElements(this Document doc, BuiltInCategory category)
    {
      // Builds groups of same-category elements that overlap. Each element finds its overlapping
      // partners, the list is trimmed by category-specific rules, and it is then either merged
      // into an existing group or added as a new one. A list of one or fewer entries is dropped.
      var resultsElements = new List<List<Element>>();      // 要返回的集合
      var filterEls = new List<Element>();      // 过滤集合
      filterEls = doc.FilterElements(category);  // 过滤
      foreach (var element in filterEls)
      {
        List<Element> resultList = new List<Element>();                    // 重叠集合
        switch (category)
        {
          case BuiltInCategory.OST_StructuralColumns:
          case BuiltInCategory.OST_Columns:
            var column = element as FamilyInstance;
            var cateFilter = new ElementCategoryFilter(category);
            // The column's own box is shrunk by ToApi(10) on every side before the same-category
            // intersect test. Neighbours that only touch the face are not counted, while the
            // column itself still matches and is part of its own list.
            resultList = doc.GetElements(column, cateFilter, 10.0.ToApi());
            break;
          case BuiltInCategory.OST_StructuralFraming:
            var curve = (element as FamilyInstance).GetLocationCurve();          // 获取梁的中心线
            var startPoint = curve.StartPoint();
            var endPoint = curve.EndPoint();
            // The end points are moved 0.01 inward along the beam direction so the point probes
            // sit inside this beam's span rather than exactly on its ends.
            var direction = endPoint.Subtract(startPoint).Normalize();
            startPoint = startPoint + 0.01 * direction;
            endPoint = endPoint - 0.01 * direction;
            var startBeams = doc.GetElements(startPoint);     // 头部重叠集合
            var endBeams = doc.GetElements(endPoint);        // 尾部重叠集合
            // The beam itself and elements of other categories are removed. For beams, a group is
            // therefore recorded only when at least two other beams are found at the two ends, and
            // a beam found at both ends appears twice.
            startBeams.RemoveAll(p => p.Id.IsEqual(element.Id) || !p.Category.IsEqual(category));
            endBeams.RemoveAll(p => p.Id.IsEqual(element.Id) || !p.Category.IsEqual(category));
            resultList = startBeams.Concat(endBeams).ToList();
            break;
          default:
            // Any category other than columns and beams uses the element's GetIntersectElements
            // extension to find its partners.
            resultList = element.GetIntersectElements(category, true);
            break;
        }
        if (category == BuiltInCategory.OST_Walls)
        {
          var wallNoe = element as Wall;
          // Walls in the list that are not parallel to this wall are discarded. Every element here
          // comes from the wall category, so each is cast to Wall for its location curve.
          resultList.RemoveAll(w => !(w as Wall).Location.GetCurve().IsParallel(wallNoe.Location.GetCurve()));    // 去除非平行闭锁
        }
        if (category.Equals(BuiltInCategory.OST_StructuralFraming))
        {
          var beam = element as FamilyInstance;
          var beamCurve = beam.GetLocationCurve();
          // Beams in the list that are not parallel to this beam's location curve are discarded,
          // so only collinear or side-by-side parallel beams can form a group.
          resultList.RemoveAll(p => !(p as FamilyInstance).GetLocationCurve().IsParallel(beamCurve));    // 去除非平行闭锁
        }
        if (resultList.Count <= 1) continue;
        // If any existing group shares an element with the new list, the list is merged into the
        // first such group. For example, columns A and B overlap, and B and C overlap: A gives
        // [A,B]; B gives [B,A,C], which adds C to form [A,B,C]; C then adds nothing. A new list
        // that touches two existing groups is merged into only the first of them.
        if (resultsElements.Exists(p => p.Exists(q => resultList.Exists(r => r.IsEqual(q))))) // 有相交部分进行合并
        {
          foreach (var elementsInFir in resultsElements)
          {
            if (resultList.Exists(p => elementsInFir.Exists(q => q.IsEqual(p))))   // 新集合中的元素存在旧的集合中
            {
              // Only elements not already in the group are appended, so the group holds no
              // duplicates from this merge.
              elementsInFir.AddRange(resultList.FindAll(p => !elementsInFir.Exists(q => p.IsEqual(q))).ToArray());   // 合并进旧的集合中
              break;
            }
          }
        }
        else resultsElements.Add(resultList);
      }
      return resultsElements;
    }


    /// <summary>
    /// 获取当前文档的尺寸标记类型
    /// </summary>
    /// <param name="doc"></param>
    /// <returns></returns>
    public static DisplayUnitType GetDisplayUnitType(this Document doc)
    {
      // The display unit of the document's length format options is returned. Any exception during
      // the lookup falls through to decimal feet.
      try
      {
        UnitType unitType = UnitType.UT_Length;
        Units pUnits = doc.GetUnits();
        FormatOptions pFormatOptions = pUnits.GetFormatOptions(unitType);
        return pFormatOptions.DisplayUnits;
      }
      catch
      { }
      return DisplayUnitType.DUT_DECIMAL_FEET;
    }

    #region 过滤
    /// <summary>
    /// 
    /// </summary>
    /// <param name="view"></param>
    /// <returns></returns>
    public static List<T> FilterElements<T>(this Document doc, View view = null) where T : class
    {
      // With no view, the whole document is searched. With a view, the collector covers only
      // elements visible in that view.
      FilteredElementCollector collector = null;
      if (view == null)
      {
        collector = new FilteredElementCollector(doc);
      }
      else
      {
        collector = new FilteredElementCollector(doc, view.Id);
      }
      return collector.OfClass(typeof(T)).ToList<T>();
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="view"></param>
    /// <returns></returns>
    public static List<T> FilterElements<T>(this Document doc, Predicate<T> condition) where T : Element
    {
      // Every element of type T is collected first, and the predicate is then called once per
      // element in memory. The work grows with the total count of T, not the number of matches.
      var elements = doc.FilterElements<T>();
      List<T> resultList = new List<T>();
      foreach (var element in elements)
      {
        if (condition(element)) resultList.Add(element);
      }
      return resultList;
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="view"></param>
    /// <returns></returns>
    public static List<T> FilterElements<T>(this Document doc, ElementFilter filter) where T : Element
    {
      // No class restriction is applied to the collector. Elements passing the filter are
      // converted to T by the ToList<T> extension.
      var collector = new FilteredElementCollector(doc);
      collector = collector.WherePasses(filter);
      return collector.ToList<T>();
    }


    /// <summary>
    /// 根据类型过滤
    /// </summary>
    /// <param name="doc"></param>
    /// <param name="type"></param>
    /// <returns></returns>
    public static List<Element> FilterElements(this Document doc, Type type)
    {
      var collector = new FilteredElementCollector(doc);
      return collector.OfClass(type).ToList();
    }

    /// <summary>
    /// 根据类型过滤
    /// </summary>
    /// <param name="doc"></param>
    /// <param name="type"></param>
    /// <returns></returns>
    public static List<Element> FilterElements(this Document doc, ElementFilter filter)
    {
      var collector = new FilteredElementCollector(doc);
      return collector.WherePasses(filter).ToList();
    }

    /// <summary>
    /// 在ElementElementIds中过滤
    /// </summary>
    /// <param name="doc"></param>
    /// <param name="elements"></param>
    /// <param name="filter"></param>
    /// <returns></returns>
    public static List<Element> FilterElements(this Document doc, IEnumerable<Element> elements, ElementFilter filter)
    {
      // The collector is limited to the given element ids before the filter runs. The Revit
      // collector constructor that takes ids rejects an empty collection, so an empty sequence
      // ends in an exception instead of an empty list.
      var idList = elements.Select(t => t.Id).ToList();
      var collector = new FilteredElementCollector(doc, idList);
      return collector.WherePasses(filter).ToList();
    }

    /// <summary>
    /// 分类过滤
    /// </summary>
    /// <param name="doc"></param>
    /// <param name="bic"></param>
    /// <returns></returns>
    public static List<Element> FilterElements(this Document doc, BuiltInCategory bic)
    {
      var filter = new ElementCategoryFilter(bic);
      var collector = new FilteredElementCollector(doc);
      // Element types are excluded, so only instances of the category are returned.
      return collector.WherePasses(filter).WhereElementIsNotElementType().ToList();
    }

    /// <summary>
    /// 分类过滤
    /// </summary>
    /// <param name="doc"></param>
    /// <param name="bic"></param>
    /// <returns></returns>
    public static List<ElementType> FilterElementTypes(this Document doc, BuiltInCategory bic)
    {
      var filter = new ElementCategoryFilter(bic);
      var collector = new FilteredElementCollector(doc);
      // Only element types in the category are returned, for example wall types rather than walls.
      return collector.WherePasses(filter).WhereElementIsElementType()
                       .ToList<ElementType>();
    }

    /// <summary>
    /// 分类过滤,分类类型过滤
    /// </summary>
    /// <param name="doc"></param>
    /// <param name="bic"></param>
    /// <returns></returns>
    public static List<T> FilterElementTypes<T>(this Document doc, BuiltInCategory bic)
    {
      var filter = new ElementCategoryFilter(bic);
      var collector = new FilteredElementCollector(doc);
      return collector.WherePasses(filter).WhereElementIsElementType()
                       .ToList<T>();
    }

    /// <summary>
    /// 过滤自适应族类型
    /// </summary>
    /// <param name="doc"></param>
    /// <param name="IAllowFamilyInstances"></param>
    /// <param name="drivenType"></param>
    /// <returns></returns>
    public static List<FamilyInstance> FilterInstances(this Document doc, IAllowElement allowElement, DrivenTypes drivenType)
    {
      // Curve collects curve-driven family instances (the filter is not inverted) and then applies
      // allowElement.IsAllow. Point, and any other value, leaves instances null, so the method
      // returns null rather than an empty list.
      List<FamilyInstance> instances = null;
      var collector = new FilteredElementCollector(doc);
      switch (drivenType)
      {
        case DrivenTypes.Curve:
          instances = collector.WherePasses(new ElementIsCurveDrivenFilter(false))
                               .OfClass(typeof(FamilyInstance)).ToList<FamilyInstance>();
          break;
        case DrivenTypes.Point:
          break;
      }

      if (instances != null) return instances.Where(allowElement.IsAllow).ToList();
      else return null;
    }
    #endregion


    /// <summary>
    /// 通过元素Int获取元素
    /// </summary>
    /// <param name="doc"></param>
    /// <param name="intId"></param>
    public static Element GetElement(this Document doc, int intId)
    {
      try
      {
        // Any exception raised while building the id or looking it up is turned into a null
        // return. An id that matches no element also gives null.
        ElementId id = new ElementId(intId);
        return doc.GetElement(id);
      }
      catch (Exception)
      {
        return null;
      }
    }

    /// <summary>
    /// 通过元素ID和类型来获取当前文档中的元素
    /// </summary>
    /// <param name="doc"></param>
    /// <param name="id"></param>
    /// <returns></returns>
    public static T GetElementT<T>(this Document doc, ElementId id) where T : Element
    {
      // The as cast returns null both when no element has the id and when the element is not a T.
      return doc.GetElement(id) as T;
    }

    /// <summary>
    /// 通过元素ID和类型来获取当前文档中的元素
    /// </summary>
    /// <param name="doc"></param>
    /// <param name="id"></param>
    /// <returns></returns>
    public static T GetElementT<T>(this Document doc, string name) where T : Element
    {
      // Document.GetElement(string) looks the element up by its unique id string, so name must
      // hold a unique id, not a display name.
      return doc.GetElement(name) as T;
    }

    /// <summary>
    /// 通过类型获取当前文档对象元素
    /// </summary>
    /// <param name="doc"></param>
    /// <returns></returns>
    public static List<T> GetElements<T>(this Document doc) where T : Element
    {
      return doc.FilterElements<T>();
    }
    /// <summary>
    /// 
    /// </summary>
    /// <param name="doc"></param>
    /// <param name="strName"></param>
    /// <returns></returns>
    public static bool IsExistElement<T>(this Document doc, string strName) where T : Element
    {
      // Element names are compared exactly and case-sensitively, after every element of type T in
      // the document has been collected.
      return doc.GetElements<T>().Exists(p => p.Name == strName);
    }

    /// <summary>
    /// 通过类型与BuiltInCategory获取当前文档对象元素
    /// </summary>
    /// <param name="doc"></param>
    /// <returns></returns>
    public static List<T> GetElements<T>(this Document doc, BuiltInCategory bic) where T : Element
    {
      // The category filter runs in the collector, and the results are converted to T. Elements of
      // the category that are not T depend on the ToList<T> extension.
      var filter = new ElementCategoryFilter(bic);
      return doc.FilterElements<T>(filter);
    }

    /// <summary>
    /// 获取所有与传入元素相交的元素
    /// </summary>
    /// <param name="doc"></param>
    /// <param name="elem"></param>
    /// <returns></returns>
    public static List<T> GetElements<T>(this Document doc, Element elem) where T : Element
    {
      var collector = new FilteredElementCollector(doc);
      ElementIntersectsElementFilter filter = new ElementIntersectsElementFilter(elem);
      // ElementIntersectsElementFilter tests solid geometry against elem, which is stricter than
      // the bounding-box tests used by the other overloads.
      return collector.WherePasses(filter).ToList<T>();
    }

    /// <summary>
    /// 通过ElementType获取
    /// </summary>
    /// <param name="doc"></param>
    /// <param name="type"></param>
    /// <returns></returns>
    public static List<Element> GetElements(this Document doc, Type type)
    {
      return doc.FilterElements(type);
    }

    /// <summary>
    /// 通过ElementType获取
    /// </summary>
    /// <param name="doc"></param>
    /// <param name="type"></param>
    /// <returns></returns>
    public static List<Element> GetElements(this Document doc, ElementType eleType)
    {
      List<Element> elements;
      var category = eleType.GetCategory();
      // A valid category returns every instance of that category, not only instances of eleType.
      // Without a category, all elements and types are scanned and kept only when their element
      // type equals eleType.
      if (category != BuiltInCategory.INVALID) // 有分类
      {
        elements = doc.FilterElements(category);
      }
      else // 无分类，几乎是为组模型的分类做的设计
      {
        var allElements = doc.GetAllElements(true);
        // GetElementType is called twice per element, once for the null check and once for the
        // comparison.
        elements = allElements.FindAll(p => p.GetElementType() != null && p.GetElementType().IsEqual(eleType));
      }
      return elements;
    }

    /// <summary>
    /// 通过类型和内建参数获取
    /// </summary>
    /// <param name="doc"></param>
    /// <param name="type"></param>
    /// <returns></returns>
    public static List<T> GetElements<T>(this Document doc, BuiltInParameter para) where T : Element
    {
      // Every element of type T is collected first, and the ExsitsParameter check then runs on
      // each in memory.
      return doc.GetElements<T>().FindAll(p => p.ExsitsParameter(para));
    }

    /// <summary>
    /// 相交区域查找
    /// </summary>
    /// <param name="doc"></param>
    /// <param name="elem"></param>
    /// <param name="tolerance"></param>
    /// <returns></returns>
    public static List<Element> GetElements(this Document doc, Element elem, double tolerance = 0)
    {
      // get_BoundingBox(null) gives the model bounding box. An element without one yields an empty
      // list instead of a query.
      BoundingBoxXYZ box = elem.get_BoundingBox(null);
      if (box == null) return new List<Element>();
      else return doc.GetElements(box, tolerance);
    }
    /// <summary>
    /// 相交区域查找
    /// </summary>
    /// <param name="doc"></param>
    /// <param name="box"></param>
    /// <param name="tolerance"></param>
    /// <returns></returns>
    public static List<Element> GetElements(this Document doc, BoundingBoxXYZ box, double tolerance = 0)
    {
      // The Outline is built from Min and Max as stored in the box. The box's Transform is not
      // applied.
      Outline outline = new Outline(box.Min, box.Max);
      return doc.GetElements(outline, tolerance);
    }
    /// <summary>
    /// 相交区域查找
    /// </summary>
    /// <param name="doc"></param>
    /// <param name="box"></param>
    /// <param name="tolerance"></param>
    /// <returns></returns>
    public static List<Element> GetElements(this Document doc, BoundingBoxXYZ box, BuiltInCategory category, double tolerance = 0)
    {
      Outline outline = new Outline(box.Min, box.Max);
      // A tolerance of zero, tested with IsEqual, selects the plain filter. Any other value uses
      // the tolerance constructor of BoundingBoxIntersectsFilter.
      var boundingBoxFilter = tolerance.IsEqual(0) ? new BoundingBoxIntersectsFilter(outline) :
                                                   new BoundingBoxIntersectsFilter(outline, tolerance);
      var categoryFilter = new ElementCategoryFilter(category);
      var andFilter = new LogicalAndFilter(boundingBoxFilter, categoryFilter);
      return doc.GetElements(andFilter);
    }
    /// <summary>
    /// 
    /// </summary>
    /// <param name="doc"></param>
    /// <param name="box"></param>
    /// <param name="category"></param>
    /// <returns></returns>
    public static List<Element> GetElements(this Document doc, BoundingBoxXYZ box, BuiltInCategory category)
    {
      Outline outline = new Outline(box.Min, box.Max);
      var categoryFilter = new ElementCategoryFilter(category);
      // BoundingBoxIsInsideFilter needs an element's whole box to lie within the outline. Elements
      // that only cross its edge are left out of the returned list.
      var boundingBoxFilter = new BoundingBoxIsInsideFilter(outline);
      var insideFilter = new LogicalAndFilter(boundingBoxFilter, categoryFilter);
      var collector = new FilteredElementCollector(doc);
      var resSet = collector.WherePasses(insideFilter).ToElements();  // 过滤结果
      // touch
      var boundingBoxFilterTouch = new BoundingBoxIsInsideFilter(outline, true);  // 是接驳的
      var collector1 = new FilteredElementCollector(doc);
      var resSetWall = collector1.OfClass(typeof(Wall)).WherePasses(boundingBoxFilterTouch).ToElements();   // 限制仅为墙，墙或者梁会引发计算问题导致渣渣的情况
      return resSet.ToList();
    }

    /// <summary>
    /// 获取相交的元素示例
    /// </summary>
    /// <param name="doc"></param>
    /// <param name="box"></param>
    /// <param name="type"></param>
    /// <param name="tolerance"></param>
    /// <returns></returns>
    public static List<Element> GetElements(this Document doc, BoundingBoxXYZ box, Type type, double tolerance = 0)
    {
      Outline outline = new Outline(box.Min, box.Max);
      var boundingBoxFilter = tolerance.IsEqual(0) ? new BoundingBoxIntersectsFilter(outline) :
                                                   new BoundingBoxIntersectsFilter(outline, tolerance);
      var elementList = doc.GetElements(boundingBoxFilter);
      // The runtime type must equal type exactly. A subclass does not match, and typeof(Element)
      // matches nothing, because concrete elements are subclasses of it.
      return elementList.FindAll(p => p.GetType() == type);
    }


    /// <summary>
    /// 获取相交的元素实例
    /// </summary>
    /// <param name="doc"></param>
    /// <param name="otl"></param>
    /// <param name="filter"></param>
    /// <returns></returns>
    public static List<Element> GetElements(this Document doc, Outline otl, double tolerance = 0)
    {
      // A tolerance of zero selects the plain intersects filter. Otherwise the tolerance is handed
      // to the filter unchanged, without conversion.
      if (tolerance.IsEqual(0))
      {
        var filter = new BoundingBoxIntersectsFilter(otl);
        return doc.FilterElements(filter);
      }
      else
      {
        var filter = new BoundingBoxIntersectsFilter(otl, tolerance);
        return doc.FilterElements(filter);
      }
    }

    /// <summary>
    /// 相交过滤器
    /// </summary>
    /// <param name="doc"></param>
    /// <param name="elem"></param>
    /// <param name="filter"></param>
    /// <param name="dSub"></param>
    /// <returns></returns>
    public static List<Element> GetElements(this Document doc, Element elem, ElementFilter filter, double dSub = 0)
    {
      BoundingBoxXYZ box = elem.get_BoundingBox(null);
      if (box == null) return new List<Element>();
      else
      {
        // dSub is added to Min and taken from Max on each axis, so a positive value shrinks the
        // box and a negative one enlarges it. For a box from 0 to 10 with dSub 1, the outline runs
        // from 1 to 9.
        XYZ pt = new XYZ(dSub, dSub, dSub);
        var newOutline = new Outline(box.Min.Add(pt), box.Max.Subtract(pt));
        return doc.GetElements(newOutline, filter);
      }
    }

    /// <summary>
    /// 相交过滤器
    /// </summary>
    /// <param name="doc"></param>
    /// <param name="otl"></param>
    /// <param name="filter"></param>
    /// <returns></returns>
    public static List<Element> GetElements(this Document doc, Outline otl, ElementFilter filter)
    {
      // Both conditions are checked inside one collector pass through the AND filter.
      var boundFilter = new BoundingBoxIntersectsFilter(otl);
      var andFilter = new LogicalAndFilter(boundFilter, filter);
      return doc.FilterElements(andFilter);
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="doc"></param>
    /// <param name="elements"></param>
    /// <param name="filter"></param>
    /// <returns></returns>
    public static List<Element> GetElements(this Document doc, IEnumerable<Element> elements, ElementFilter filter)
    {
      return doc.FilterElements(elements, filter);
    }

    /// <summary>
    /// 获取相交的元素实例
    /// </summary>
    /// <param name="doc"></param>
    /// <param name="filter"></param>
    /// <returns></returns>
    public static List<Element> GetElements(this Document doc, ElementFilter filter)
    {
      return doc.FilterElements(filter);
    }

    /// <summary>
    /// 获取标高
    /// </summary>
    /// <param name="doc"></param>
    /// <returns></returns>
    public static List<Level> GetLevels(this Document doc)
    {
      List<Level> levelList = null;
      levelList = doc.FilterElements<Level>();
      // Levels are sorted by ascending elevation, so index 0 is the lowest. CreateOutline and
      // GetElementsInActiveView rely on this order when they step to an adjacent level.
      levelList.Sort(new CommonComparer<Level>((x, y) =>
      {
        return x.Elevation.CompareTo(y.Elevation);
      }));
      return levelList;
    }

    /// <summary>
    /// 获取标高之内的构件
    /// </summary>
    /// <param name="doc"></param>
    /// <returns></returns>
    public static List<Element> GetElementsInActiveView(this Document doc)
    {
      // 1. 获取标高，根据当前活动视图 查找下一个标高（没有的话，取全部标高。绘制一个巨大的集合框并过滤）； 有的话：根据2个标高绘制xyz集合框并过滤）
      var allLevelList = doc.GetLevels();
      // GenLevel is null for views that have no associated level, and the lookup then throws. A
      // level missing from the list gives index -1, and the level at index 0 is then taken as
      // upLevel.
      var levelIndex = allLevelList.FindIndex(m => m.Id == doc.ActiveView.GenLevel.Id);
      var levelElements = doc.GetElements(doc.ActiveView.GenLevel);
      Level upLevel = null;
      // When the active view's level is the highest one, upLevel stays null and the method returns
      // an empty list.
      if (levelIndex < allLevelList.Count - 1)
      {
        upLevel = allLevelList[levelIndex + 1];
      }
      List<Element> elements = new List<Element>();
      if (upLevel != null)
      {
        // GetElements(Level, Level) pulls both ends of the band inward by 10 through
        // CreateOutline.
        elements = doc.GetElements(doc.ActiveView.GenLevel, upLevel);
      }
      return elements;
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="doc"></param>
    /// <param name="ids"></param>
    /// <returns></returns>
    public static List<Element> GetElements(this Document doc, IEnumerable<ElementId> ids)
    {
      List<Element> list = new List<Element>();
      foreach(var id in ids)
      {
        // Ids that resolve to no element are skipped silently, so the result can be shorter than
        // ids.
        var ele = doc.GetElement(id);
        if (ele != null)
        {
          list.Add(ele);
        }
      }
      return list;
    }

    /// <summary>
    /// 获取Picbox相交的元素
    /// </summary>
    /// <param name="doc"></param>
    /// <param name="pickedBox"></param>
    /// <param name="filter"></param>
    /// <param name="dZOffset"></param>
    /// <param name="dZExtend"></param>
    /// <returns></returns>
    public static List<Element> GetElements(this Document doc, PickedBox pickedBox, ElementFilter filter, double dZOffset, double dZExtend = 0)
    {
      ElementFilter pickedFilter = null;

      // The picked corners can arrive in any order, so the X and Y minimum and maximum are taken
      // separately.
      var dMaxX = Math.Max(pickedBox.Max.X, pickedBox.Min.X);
      var dMaxY = Math.Max(pickedBox.Max.Y, pickedBox.Min.Y);
      var dMinX = Math.Min(pickedBox.Max.X, pickedBox.Min.X);
      var dMinY = Math.Min(pickedBox.Max.Y, pickedBox.Min.Y);

      // Only Min.Z is used. The slab runs from Min.Z + ToApi(dZOffset) - below to Min.Z +
      // ToApi(dZOffset) + above. By default, below is ToApi(110) and above is ToApi(10). A
      // non-zero dZExtend makes both equal to ToApi(dZExtend).
      var dMinZ = pickedBox.Min.Z + dZOffset.ToApi();
      var dExtendBelow = 110.0.ToApi();
      var dExtendAbove = 10.0.ToApi();
      if (!dZExtend.IsZero())
      {
        dExtendBelow = dZExtend.ToApi();
        dExtendAbove = dZExtend.ToApi();
      }
      var startPt = new XYZ(dMinX, dMinY, dMinZ - dExtendBelow);
      var endPt = new XYZ(dMaxX, dMaxY, dMinZ + dExtendAbove);
      var otl = new Outline(startPt, endPt);

      // Without a caller filter, the slab alone decides what is returned.
      if (filter != null)
      {
        pickedFilter = new LogicalAndFilter(filter, new BoundingBoxIntersectsFilter(otl));
      }
      else
      {
        pickedFilter = new BoundingBoxIntersectsFilter(otl);
      }
      return doc.FilterElements(pickedFilter);
    }

    /// <summary>
    /// 获取视图中的图形
    /// </summary>
    /// <param name="doc"></param>
    /// <param name="view"></param>
    /// <param name="filter"></param>
    /// <returns></returns>
    public static List<Element> GetElements(this Document doc, View view, ElementFilter filter = null)
    {
      // The view-scoped collector returns everything visible in the view, including annotation and
      // element types that the view shows.
      var collector = new FilteredElementCollector(doc, view.Id);
      if (filter == null)
        return collector.ToElements().ToList<Element>();
      else
        return collector.WherePasses(filter).ToElements()
                        .ToList<Element>();
    }
    /// <summary>
    /// 获取构件
    /// </summary>
    /// <param name="doc"></param>
    /// <param name="view"></param>
    /// <returns></returns>
    public static List<Element> GetElements(this Document doc, ElementId viewId)
    {
      var collector = new FilteredElementCollector(doc);
      // OwnedByView keeps only view-specific elements owned by that view, such as annotations and
      // detail items.
      return collector.OwnedByView(viewId).ToList<Element>();
    }

    /// <summary>
    /// 高相差--------通过两个标高获取元素
    /// </summary>
    /// <param name="doc"></param>
    /// <param name="baseLevel"></param>
    /// <param name="topLevel"></param>
    /// <returns></returns>
    public static List<Element> GetElements(this Document doc, Level baseLevel, Level topLevel)
    {
      // Both offsets pass through ToApi in CreateOutline, so the band starts 10 above the base
      // level and ends 10 below the top level.
      var outline = doc.CreateOutline(baseLevel, topLevel, 10, -10);
      return doc.GetElements(outline);
    }


    /// <summary>
    /// 高相差--------通过两个标高获取元素
    /// </summary>
    /// <param name="doc"></param>
    /// <param name="baseLevel"></param>
    /// <param name="topLevel"></param>
    /// <returns></returns>
    public static List<Element> GetElements(this Document doc, Level baseLevel, Level topLevel, double baseOffset, double topOffset)
    {
      var outline = doc.CreateOutline(baseLevel, topLevel, baseOffset, topOffset);
      return doc.GetElements(outline);
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="doc"></param>
    /// <param name="pt"></param>
    /// <param name="tolerance"></param>
    /// <returns></returns>
    public static List<Element> GetElements(this Document doc, XYZ pt, double tolerance = 0)
    {
      // BoundingBoxContainsPointFilter keeps elements whose bounding box contains pt, widened by
      // tolerance.
      return doc.FilterElements(new BoundingBoxContainsPointFilter(pt, tolerance));
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="doc"></param>
    /// <param name="pt"></param>
    /// <param name="filter"></param>
    /// <returns></returns>
    public static List<Element> GetElements(this Document doc, XYZ pt, ElementFilter filter)
    {
      // The point test uses the filter's default tolerance, and the caller's filter must also
      // pass.
      var newFilter = new LogicalAndFilter(filter, new BoundingBoxContainsPointFilter(pt));
      return doc.FilterElements(newFilter);
    }

    #region 尺寸标注类型函数


    /// <summary>
    /// 文字类型
    /// </summary>
    /// <param name="doc"></param>
    /// <param name="strFont"></param>
    /// <param name="dFontHeight"></param>
    /// <param name="dsHwRatio"></param>
    /// <returns></returns>
    public static TextNoteType GetTextNodeType(this Document doc, string strFont, double dFontHeight, double dHwRatio, string leaderArrowheadName = "实心箭头 30 度")
    {
      List<TextNoteType> textTypes = doc.FilterElements<TextNoteType>();
      TextNoteType resultType = null;
      // The type is identified by its composed name alone. For example, height 3.5 and ratio 0.7
      // give "文字 3.5 mm * 0.7 " followed by the font. The numbers are formatted with the current
      // culture.
      string typeName = $"文字 {dFontHeight} mm * {dHwRatio} {strFont}";
      if (textTypes.Count > 0)
      {
        foreach (TextNoteType textType in textTypes)
        {
          if (textType.Name == typeName)
          {
            resultType = textType;
            break;
          }
        }

        // When no type has that name, the first text type found is duplicated and reconfigured.
        // This needs an open transaction. A document with no text note types at all returns null,
        // and nothing is created.
        if (resultType == null)
        {
          resultType = textTypes[0].DuplicateT<TextNoteType>(typeName);
          resultType.SetParameter((BuiltInParameter)(-1006327), dHwRatio);
          // Only the text size goes through ToApi. The width ratio is stored unconverted.
          resultType.SetParameter(BuiltInParameter.TEXT_SIZE, dFontHeight.ToApi());  // Text size
          resultType.SetParameter(BuiltInParameter.TEXT_FONT, strFont);  // Text font
          resultType.SetParameter((BuiltInParameter)(-1006314), 1);  // Text Background
          resultType.SetParameter((BuiltInParameter)(-1006501), 0d);  // leader Offset
          // All element types in the document are searched for an exact name match, and the first
          // match becomes the leader arrowhead. If none is found, the duplicated type keeps its
          // arrowhead.
          var leaderArrowheaderType = doc.FilterElements<ElementType>().Where(d => d.Name.Equals(leaderArrowheadName)).ToList();
          if (leaderArrowheaderType != null && leaderArrowheaderType.Count > 0)
            resultType.SetParameter((BuiltInParameter)(-1006315), leaderArrowheaderType[0].Id);   // 负责修改箭头
        }
      }


      return resultType;
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="doc"></param>
    /// <param name="strTypeName"></param>
    /// <returns></returns>
    public static TextNoteType GetTextNodeType(this Document doc, string strTypeName)
    {
      // When no type has the name, the first text type in collector order is returned instead of
      // null.
      return doc.FindTextNodeType(strTypeName, true);
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="doc"></param>
    /// <param name="strTypeName"></param>
    /// <returns></returns>
    public static TextNoteType FindTextNodeType(this Document doc, string strTypeName)
    {
      // Returns null when no type has exactly this name.
      return doc.FindTextNodeType(strTypeName, false);
    }

    /// <summary>
    /// 文本类型集合
    /// </summary>
    /// <param name="doc"></param>
    /// <returns></returns>
    public static List<TextNoteType> GetTextNoteTypeSet(this Document doc)
    {
      return doc.FilterElements<TextNoteType>();
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="doc"></param>
    /// <param name="strTypeName"></param>
    /// <param name="notFindReturnDefault"></param>
    /// <returns></returns>
    public static TextNoteType FindTextNodeType(this Document doc, string strTypeName, bool notFindReturnDefault)
    {
      TextNoteType firstTextType = null;
      var textTypes = doc.GetTextNoteTypeSet();
      // Matching is exact and case-sensitive. The first type in collector order is remembered as
      // the fallback while the loop searches.
      foreach (var textType in textTypes)
      {
        if (textType.Name == strTypeName)
        {
          return textType;
        }

        if (firstTextType == null) firstTextType = textType;
      }
      // An empty document returns null even when a default is requested, because no fallback was
      // ever recorded.
      if (notFindReturnDefault) return firstTextType;
      else return null;
    }
    #endregion

    #region 尺寸标注类型函数

    /// <summary>
    /// 尺寸标注类型集合
    /// </summary>
    /// <param name="doc"></param>
    /// <returns></returns>
    public static List<DimensionType> GetDimensionTypeSet(this Document doc)
    {
      return doc.FilterElements<DimensionType>();
    }

    /// <summary>
    /// 
    /// </summary>
    /// <returns></returns>
    private static string GetDimensionDefConfig()
    {
      var strFontType = "Dotum";
      // This fixed default string starts and ends with a comma, like ConvertToConfig output, while
      // GetDimensionConfig ends without a trailing comma.
      return @",1.24,6,3.5,0.5,2,3.5," + strFontType + ",1,65280,";
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public static string GetDimensionConfig(this DimensionType type)
    {
      // Length values are read through GetParameterDoubleMm. The two integer settings come through
      // GetParameterInteger, and the font comes through GetParameterString, before all are joined
      // into one string.
      var height = type.GetParameterElement((BuiltInParameter)(-1006323)).
                       GetParameterDoubleMm((BuiltInParameter)(-1006414));
      var decimalval = type.GetParameterInteger((BuiltInParameter)(-1006412));
      var textSize = type.GetParameterDoubleMm(BuiltInParameter.TEXT_SIZE);
      var gapNew = type.GetParameterDoubleMm((BuiltInParameter)(-1006401));
      var dimLineGap = type.GetParameterDoubleMm((BuiltInParameter)(-1006404));
      var tickSize = type.GetParameterDoubleMm((BuiltInParameter)(-1006433));
      // 标注字体
      var font = type.GetParameterString(BuiltInParameter.TEXT_FONT);
      var textAlign = type.GetParameterDoubleMm((BuiltInParameter)(-1006431));
      var unitsInDimensions = type.GetParameterInteger((BuiltInParameter)(-1006304));
      // Comma-separated with a leading comma and no trailing one, in the order height, decimalval,
      // textSize, gapNew, dimLineGap, tickSize, font, textAlign, unitsInDimensions. The height is
      // read from the element that another parameter of the type points to.
      var strConfig = $",{height},{decimalval},{textSize},{gapNew},{dimLineGap},{tickSize},{font},{textAlign},{unitsInDimensions}";
      return strConfig;
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="doc"></param>
    /// <param name="dim"></param>
    /// <param name="view"></param>
    /// <param name="dType"></param>
    /// <returns></returns>
    public static Dimension CreateDimension(this Document doc, Line line, View view, DimensionType dType = null)
    {
      var ptList = new List<XYZ>();
      ptList.Add(line.StartPoint());
      ptList.Add(line.EndPoint());
      // The three-argument call leaves dType null inside the list overload, so the type is applied
      // here instead. The result is null when fewer than two references could be made.
      var dim = doc.CreateDimension(line, ptList, view);
      if (dim != null && dType != null)
      {
        dim.DimensionType = dType;
      }
      return dim;
    }
    /// <summary>
    /// 
    /// </summary>
    /// <param name="doc"></param>
    /// <param name="connectorElement"></param>
    /// <param name="dType"></param>
    /// <returns></returns>
    public static Dimension CreateDimension(this Document doc, Line line, List<XYZ> ptList, View view, DimensionType dType = null)
    {
      Dimension dim = null;
      var refArray = new ReferenceArray();
      if (ptList != null && ptList.Count > 0)
      {
        // Each reference curve runs perpendicular to the line within the view plane, rotated 90
        // degrees about the view direction. This gives the dimension a witness line at each point.
        var vect = line.Direction.VectorRotate(view.ViewDirection, Math.PI / 2);
        foreach (var pt in ptList)
        {
          var reference = doc.GetReferenceDetail(pt, vect, view);
          // Points that yield no reference are dropped, so the dimension can have fewer segments
          // than ptList has points.
          if (reference != null)
          {
            refArray.Append(reference);
          }
        }
        // A dimension needs at least two references. With fewer, nothing is created and null is
        // returned, though the reference curves already made remain in the document.
        if(refArray.Size > 1)
        {
          dim = doc.Create.NewDimension(view, line, refArray);
          if (dim != null && dType != null)
          {
            dim.DimensionType = dType;
          }
        }
        
      }
      return dim;
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="doc"></param>
    /// <param name="line"></param>
    /// <param name="listSpace"></param>
    /// <param name="view"></param>
    /// <param name="dType"></param>
    /// <returns></returns>
    public static Dimension CreateDimension(this Document doc, Line line, List<double> listSpace, View view, DimensionType dType = null)
    {
      var dSum = 0.0;
      var listPoint = new List<XYZ>();
      // The spacings are running sums along the line and are used without ToApi, unlike the
      // two-list overload. Spacings [1, 2] give points at 0, 1 and 3 from the start, so three
      // references make two segments. An empty list gives one point and no dimension.
      for (int i = 0; i < listSpace.Count; i++)
      {
        var dFirstSpace = listSpace[i];
        listPoint.Add(line.StartPoint() + (line.Direction * dSum));
        dSum += dFirstSpace;
      }
      listPoint.Add(line.StartPoint() + (line.Direction * dSum));
      return doc.CreateDimension(line, listPoint, view, dType);
    }

    /// <summary>
    /// Two dimension strings are built on the same line. Spacings in each list pass through ToApi.
    /// Points shared by both lists get a single reference curve, so the two strings use the same
    /// witness lines where they coincide.
    /// </summary>
    public static List<Dimension> CreateDimension(this Document doc, Line line, List<double> listFirstSpace, List<double> listSecondSpace, View view)
    {
      var listDim = new List<Dimension>();
      var vect = line.Direction.VectorRotate(view.ViewDirection, Math.PI / 2);

      var dSum = 0.0;
      var firstListPoint = new List<XYZ>();
      // Example: first spacings [3000, 3000] give points at 0, 3000 and 6000 along the line (after
      // ToApi). Second spacings [6000] give points at 0 and 6000, and these are already present in
      // the merged list.
      for (int i = 0; i < listFirstSpace.Count; i++)
      {
        var dFirstSpace = listFirstSpace[i].ToApi();
        firstListPoint.Add(line.StartPoint() + (line.Direction * dSum));
        dSum += dFirstSpace;
      }
      firstListPoint.Add(line.StartPoint() + (line.Direction * dSum));

      dSum = 0.0;
      var secondListPoint = new List<XYZ>();
      for (int i = 0; i < listSecondSpace.Count; i++)
      {
        var dSecondSpace = listSecondSpace[i].ToApi();
        secondListPoint.Add(line.StartPoint() + (line.Direction * dSum));
        dSum += dSecondSpace;
      }
      secondListPoint.Add(line.StartPoint() + (line.Direction * dSum));

      var allListPoint = new List<XYZ>();
      allListPoint.AddRange(firstListPoint);
      foreach (var pt in secondListPoint)
      {
        // Exact matching with tolerance 0 is used, so a point only counts as shared when its
        // coordinates compare equal.
        if (!pt.ExsitsInlist(allListPoint, 0)) // 不存在需要添加
        {
          allListPoint.Add(pt);
        }
      }


      // References are keyed by index in allListPoint. A point whose reference came back null has
      // no key, and the lookups below then throw KeyNotFoundException.
      var dicPt2Reference = new Dictionary<int, Reference>();
      for (int i = 0; i < allListPoint.Count; i++)
      {
        var pt = allListPoint[i];
        var reference = doc.GetReferenceDetail(pt, vect, view);
        if(reference != null)
        dicPt2Reference.Add(i, reference);
      }

      var refArray = new ReferenceArray();
      foreach (var pt in firstListPoint)    // 创建第一道
      {
        // FindIndex uses the same zero-tolerance comparison as the merge, so each point finds the
        // index it was stored under.
        var indexPp = allListPoint.FindIndex(p => p.IsEqual(pt, 0));
        refArray.Append(dicPt2Reference[indexPp]);
      }
      if (refArray.Size > 1)
      {
        var firstDim = doc.Create.NewDimension(view, line, refArray);
        listDim.Add(firstDim);
      }
      var dOffset = (6.0 * view.Scale).ToApi();
      refArray = new ReferenceArray();
      // The second string gets its references from the same dictionary, which reuses the curves
      // shared with the first string.
      foreach (var pt in secondListPoint)    // 创建第二道
      {
        var indexPp = allListPoint.FindIndex(p => p.IsEqual(pt, 0));
        refArray.Append(dicPt2Reference[indexPp]);
      }
      if (refArray.Size > 1)
      {
        var secondDim = doc.Create.NewDimension(view, line, refArray);
        listDim.Add(secondDim);
      }
      return listDim;
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="doc"></param>
    /// <param name="start"></param>
    /// <param name="vector"></param>
    /// <param name="viewType"></param>
    /// <returns></returns>
    public static Reference GetReferenceDetail(this Document doc, XYZ start, XYZ vector, View view = null)
    {
      Reference reference = null;
      if (view == null)
      {
        view = doc.ActiveView;
      }
      // A short line is built at start along vector. A 3D view needs a model curve as the
      // reference, and any other view gets a view-specific detail curve. Either way, a new element
      // stays in the document.
      var line = vector.VectorToLine(start, 0.02, false);
      if (view.ViewType == ViewType.ThreeD)
      {
        var modCurve = line.NewModelCurve();
        if (modCurve != null)
        {
          reference = new Reference(modCurve);
        }
      }
      else
      {
        var detailCurve = doc.Create.NewDetailCurve(view, line);
        if (detailCurve != null)
        {
          reference = new Reference(detailCurve);
        }
      }

      return reference;
    }

    // 从工程目录获取类型 
    private static string GetDimensionConfig()
    {
      // Only the first line of the file is read, using the system default encoding. A missing file
      // returns null. OpenOrCreate cannot create anything here because the file's existence is
      // checked first.
      var path = AppBaseInfo.AppTempFilePath + @"\ConfigDimensionType.dll"; // 2019  版本留下的 保留功能
      string strConfig = null;
      if (File.Exists(path))
      {
        using (FileStream fs = new FileStream(path, FileMode.OpenOrCreate, FileAccess.Read))
        {
          using (StreamReader sr = new StreamReader(fs, System.Text.Encoding.Default))
          {
            strConfig = sr.ReadLine();
            sr.Close();
          }
          fs.Close();
        }
      }
      return strConfig;
    }

    private static string ConvertToConfig(string[] array)
    {
      // Each item is followed by a comma after a leading one: ["a", "b"] gives ",a,b,". An empty
      // array gives ",", and a null array throws.
      var strConfig = ",";
      foreach (var item in array)
      {
        strConfig += item + ",";
      }
      return strConfig;
    }

    /// <summary>
    /// 尺寸标注类型
    /// </summary>
    /// <param name="doc"></param>
    /// <param name="strTypeName"></param>
    /// <param name="notFindReturnDefault"></param>
    /// <returns></returns>
    public static DimensionType FindDimensionType(this Document doc, string strTypeName)
    {
      DimensionType fallbackType = null;
      var dimTypeSet = doc.GetDimensionTypeSet();
      foreach (var dimType in dimTypeSet)
      {
        // The first Linear-style type met during the scan becomes the fallback when no name
        // matches. The result is null if there is no Linear type.
        if (fallbackType == null && dimType.StyleType == DimensionStyleType.Linear) fallbackType = dimType;
        // All spaces are removed from both sides before an exact, case-sensitive comparison, so
        // "Linear 3.5" matches "Linear3.5". A null strTypeName throws at Replace.
        if (!string.IsNullOrEmpty(dimType.Name) && dimType.Name.Replace(" ", "").Trim().Equals(strTypeName.Replace(" ", "").Trim()))
        {
          return dimType;
        }
      }
      return fallbackType;
    }
    #endregion

    #region 移动、旋转、镜像、复制

    /// <summary>
    /// 该元素是否可以进行镜像
    /// </summary>
    /// <param name="doc"></param>
    /// <param name="elemId"></param>
    /// <returns></returns>
    public static bool CanMirrorElement(this Document doc, ElementId elemId)
    {
      return ElementTransformUtils.CanMirrorElement(doc, elemId);
    }
    /// <summary>
    /// 一系列元素是否可以进行镜像
    /// </summary>
    /// <param name="doc"></param>
    /// <param name="elemIds"></param>
    /// <returns></returns>
    public static bool CanMirrorElements(this Document doc, ICollection<ElementId> elemIds)
    {
      return ElementTransformUtils.CanMirrorElements(doc, elemIds);
    }
    /// <summary> 
    /// 复制元素
    /// </summary>
    /// <param name="doc"></param>
    /// <param name="elem"></param>
    /// <param name="translation"></param>
    /// <returns></returns>
    public static ICollection<ElementId> CopyElement(this Document doc, ElementId elem, XYZ translation)
    {
      return ElementTransformUtils.CopyElement(doc, elem, translation);
    }

    /// <summary>
    /// 复制一系列图元
    /// </summary>
    /// <param name="doc"></param>
    /// <param name="elem"></param>
    /// <param name="translation"></param>
    /// <returns></returns>
    public static ICollection<ElementId> CopyElements(this Document doc, ICollection<ElementId> elementsToCopy, XYZ translation)
    {
      return ElementTransformUtils.CopyElements(doc, elementsToCopy, translation);
    }
    /// <summary>
    /// 镜像指定图元
    /// </summary>
    /// <param name="doc"></param>
    /// <param name="mirrorPlane"></param>
    public static void MirrorElement(this Document doc, ElementId elementToMirror, Plane plane)
    {
      ElementTransformUtils.MirrorElement(doc, elementToMirror, plane);
    }

    /// <summary>
    /// 镜像指定图元
    /// </summary>
    /// <param name="doc"></param>
    /// <param name="mirrorPlane"></param>
    public static void MirrorElements(this Document doc, ICollection<ElementId> elementsToMirror, Plane plane)
    {
      // mirrorCopies is passed as true, so the originals stay in place and mirrored copies are
      // added.
      ElementTransformUtils.MirrorElements(doc, elementsToMirror, plane, true);
    }

    /// <summary>
    /// 移动指定图元
    /// </summary>
    public static void MoveElement(this Document doc, ElementId elementToMove, XYZ translation)
    {
      ElementTransformUtils.MoveElement(doc, elementToMove, translation);
    }

    /// <summary>
    /// 移动一系列图元
    /// </summary>
    /// <param name="doc"></param>
    /// <param name="elem"></param>
    /// <param name="translation"></param>
    public static void MoveElements(this Document doc, ICollection<ElementId> elem, XYZ translation)
    {
      ElementTransformUtils.MoveElements(doc, elem, translation);
    }

    /// <summary>
    /// 旋转图元
    /// </summary>
    /// <param name="doc"></param>
    /// <param name="elem"></param>
    /// <param name="pt"></param>
    /// <param name="angle"></param>
    public static void RotateElement(this Document doc, Element elem, XYZ pt, double angle)
    {
      // The axis is vertical through pt, from pt to pt.AddZ(1), so the rotation is in plan about
      // that point. The angle is in radians.
      var line = Line.CreateBound(pt, pt.AddZ(1));
      doc.RotateElement(elem, line, angle);
    }
    /// <summary>
    /// 旋转指定图元：指定轴线和弧度值。弧度值为正时，沿Z轴正向逆时针旋转指定角度。弧度值为负时，沿Z轴负向顺时针旋转指定角度
    /// </summary>
    public static void RotateElement(this Document doc, Element elem, Line axis, double angle)
    {
      ElementTransformUtils.RotateElement(doc, elem.Id, axis, angle);
    }

    /// <summary>
    /// 旋转指定图元
    /// </summary>
    public static void RotateElement(this Document doc, ElementId elem, Line axis, double angle)
    {
      ElementTransformUtils.RotateElement(doc, elem, axis, angle);
    }

    /// <summary>
    /// 旋转一系列图元
    /// </summary>
    /// <param name="elementsToRotate">待旋转图元的ID集合</param>
    /// <param name="axis">轴线</param>
    /// <param name="angle">旋转角度</param>
    public static void RotateElements(this Document doc, ICollection<ElementId> elementsToRotate, Line axis, double angle)
    {
      ElementTransformUtils.RotateElements(doc, elementsToRotate, axis, angle);
    }


    /// <summary>
    /// 旋转一系列图元
    /// <param name="elementsToRotate">待旋转图元的集合</param>
    /// <param name="axis">轴线</param>
    /// <param name="angle">旋转角度</param>
    /// </summary>
    public static void RotateElements(this Document doc, ICollection<Element> elementsToRotate, Line axis, double angle)
    {
      List<ElementId> ids = new List<ElementId>();
      foreach (Element element in elementsToRotate)
      {
        ids.Add(element.Id);
      }
      // The elements are reduced to their ids so that all of them are rotated in one
      // ElementTransformUtils call.
      ElementTransformUtils.RotateElements(doc, ids, axis, angle);
    }

    #endregion

    #region 明细表

    /// <summary>
    /// 创建明细表  ScheduleFieldCouldntExportExceptions
    /// </summary>
    /// <param name="doc"></param>
    /// <param name="room"></param>
    /// <param name="position"></param>
    /// <returns></returns>
    public static ViewSchedule CreateViewSchedule(this Document doc, string viewScheduleName, BuiltInCategory category, string[] filedArray, ElementId areaSchemaId = null)
    {
      // A schedule that already has this exact name is returned as-is, without opening a
      // transaction and without applying the fields.
      var viewScheduleList = doc.GetElements(typeof(ViewSchedule)).ToList().ConvertAll(p => p as ViewSchedule);
      ViewSchedule viewSchedule = viewScheduleList.Find(p => p.Name == viewScheduleName);
      if (viewSchedule != null) return viewSchedule;
      // The method starts its own transaction, so it must not be called while another transaction
      // on the document is open.
      var tr = new Transaction(doc, "CreateViewSchedule");
      tr.Start();
      try
      {
        // A null areaSchemaId is replaced by InvalidElementId. A caller-supplied id is only needed
        // for area schedules.
        if (areaSchemaId == null) viewSchedule = ViewSchedule.CreateSchedule(doc, new ElementId(category), ElementId.InvalidElementId);
        else viewSchedule = ViewSchedule.CreateSchedule(doc, new ElementId(category), areaSchemaId);
        var tableData = viewSchedule.GetTableData();
        if (tableData != null)
        {
          var tableSectionData = tableData.GetSectionData(SectionType.Header);
          // A title row is added only when the header section is completely empty. One column is
          // made as wide as the table, and the document is regenerated before the row and title
          // text are added.
          if (tableSectionData != null && tableSectionData.NumberOfColumns == 0 && tableSectionData.NumberOfRows == 0)
          {
            tableSectionData.InsertColumn(0);
            tableSectionData.SetColumnWidth(0, tableData.Width);
            doc.Regenerate();
            tableSectionData.InsertRow(0);
            tableSectionData.SetCellText(0, 0, viewScheduleName);
          }
        }
        viewSchedule.Name = viewScheduleName;
        var definition = viewSchedule.Definition;
        definition.ShowGrandTotal = true;
        definition.ShowGrandTotalTitle = true;
        var fieldList = viewSchedule.Definition.GetSchedulableFields().ToList();
        foreach (var item in filedArray)
        {
          // Fields are matched by exact display name. A name with no matching field is skipped
          // without error, and the order of filedArray sets the column order.
          var schedulableField = fieldList.Find(p => p.GetName(doc) == item);
          if (schedulableField != null)
          {
            var newScheduleField = viewSchedule.Definition.AddField(schedulableField);
            // When the name contains "QUAVADOR", the heading drops the first three characters of
            // the name wherever the marker sits.
            if(item.Contains("QUAVADOR")) newScheduleField.ColumnHeading = item.Substring(3);
            if (newScheduleField.CanTotal())
            {
              newScheduleField.SetHasTotals();
            }
          }
        }
        tr.Commit();
        return viewSchedule;
      }
      catch
      {
        // Any exception rolls the whole schedule back and is swallowed, so the caller only sees a
        // null result.
        tr.RollBack();
      }
      return null;
    }
    #endregion

    #region 删除元素
    public static void DeleteExt(this Document doc, Element element)
    {
      // doc is not used. The deletion is done entirely by the element's Delete extension.
      element.Delete();
    }

    public static ReferenceArray GetReferences(this Dimension dim)
    {
      return dim.References;
    }

    #endregion

    #region 指定类型
    /// <summary>
    /// 获取楼板边缘类型
    /// </summary>
    /// <param name="doc"></param>
    /// <returns></returns>
    public static List<SlabEdgeType> GetSlabEdgeTypesEx(this Document doc)
    {
      var collector = new FilteredElementCollector(doc);
      collector.OfClass(typeof(SlabEdgeType));
      // Only the collector's OfClass narrowing applies. OfType then casts the results to
      // SlabEdgeType in memory.
      return collector.OfType<SlabEdgeType>().ToList();
    }

    /// <summary>
    /// 获取房间标记类型
    /// </summary>
    /// <param name="doc"></param>
    /// <returns></returns>
    public static List<Autodesk.Revit.DB.Architecture.RoomTagType> RoomTagTypesEx(this Document doc)
    {
      var collector = new FilteredElementCollector(doc);
      // Room tag types are family symbols in the room tag category. OfType keeps those that are
      // RoomTagType.
      collector.OfClass(typeof(FamilySymbol)).OfCategory(BuiltInCategory.OST_RoomTags);
      return collector.OfType<Autodesk.Revit.DB.Architecture.RoomTagType>().ToList();
    }
    #endregion

    /// <summary>
    /// 获取多个元素
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="doc"></param>
    /// <param name="elementIds"></param>
    /// <returns></returns>
    public static List<T> GetElementsT<T>(this Document doc, IEnumerable<ElementId> elementIds) where T:Element
    {
      List<T> list = new List<T>();
      // A null id sequence gives an empty list. Ids that resolve to no element, or to an element
      // of another type, are left out.
      if (elementIds == null) return list;
      foreach(var elementId in elementIds)
      {
        var ele = doc.GetElementT<T>(elementId);
        if (ele != null) list.Add(ele);
      }
      return list;
    }
  }
}
