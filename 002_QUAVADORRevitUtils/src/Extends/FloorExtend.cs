using Autodesk.Revit.DB;
using QUAVADOR.DotNetUtils.Extend;
using QUAVADOR.RevitAPI;
using System.Collections.Generic;
using System.Linq;

namespace QUAVADOR.RevitUtils.Extends
{
    public static class FloorExtend
    {
        /// <summary>
        /// 获取楼板标高定义的Level的Id
        /// </summary>
        /// <param name="floor"></param>
        /// <returns></returns>
        public static ElementId GetLevelId(this Floor floor)
        {
            return floor.GetParameterElementId(BuiltInParameter.LEVEL_PARAM);
        }

        /// <summary>
        /// 获取楼板定义的Level
        /// </summary>
        /// <param name="floor"></param>
        /// <returns></returns>
        public static Level GetLevel(this Floor floor)
        {
            return floor.Document.GetElement(floor.GetLevelId()) as Level;
        }

        /// <summary>
        /// 墙芯楼板厚度值
        /// </summary>
        /// <param name="floor"></param>
        /// <returns></returns>
        public static double GetFloorThick(this Floor floor)
        {
            // Value is in Revit internal units (feet), not millimetres.
            return floor.GetParameterDouble(BuiltInParameter.FLOOR_ATTR_THICKNESS_PARAM);
        }

        /// <summary>
        /// 获取楼板标高的偏移量
        /// </summary>
        /// <param name="floor"></param>
        /// <returns></returns>
        public static double GetOffSet(this Floor floor)
        {
            // Floors use the height-above-level parameter for their height offset from the level;
            // the value is in feet.
            return floor.GetParameterDouble(BuiltInParameter.FLOOR_HEIGHTABOVELEVEL_PARAM);
        }

        /// <summary>
        /// 设置楼板实例的标高偏移
        /// </summary>
        /// <param name="floor"></param>
        /// <param name="offset"></param>
        public static void SetFloorOffSet(this Floor floor, double offset)
        {
            floor.SetParameter(BuiltInParameter.FLOOR_HEIGHTABOVELEVEL_PARAM, offset);
        }

        /// <summary>
        /// 设置指定楼板类型的材质属性
        /// </summary>
        /// <param name="floorType"></param>
        /// <param name="material"></param>
        /// <param name="floorThick"></param>
        public static void SetMaterial(this FloorType floorType, Material material, double floorThick)
        {
            floorType.SetMaterial(material.Id, floorThick);
        }

        /// <summary>
        /// 设置指定楼板类型的材质属性
        /// </summary>
        /// <param name="floorType"></param>
        /// <param name="materialId"></param>
        /// <param name="floorThick"></param>
        public static void SetMaterial(this FloorType floorType, ElementId materialId, double floorThick)
        {
            // Only the first core layer is changed; width is in internal units and the type's
            // structure must have a core layer.
            CompoundStructure cs = floorType.GetCompoundStructure();
            int index = cs.GetFirstCoreLayerIndex();
            IList<CompoundStructureLayer> layList = cs.GetLayers();
            CompoundStructureLayer lay = layList[index];
            lay.MaterialId = materialId;
            lay.Width = floorThick;
            // The layer is a copy, so it has to be written back and the structure set back on the
            // type for the change to take effect.
            cs.SetLayer(index, lay);
            floorType.SetCompoundStructure(cs);
        }

        /// <summary>
        /// 获取指定楼板对象的面积属性
        /// </summary>
        /// <param name="floor"></param>
        /// <returns></returns>
        public static double GetArea(this Floor floor)
        {
            try
            {
                // Converts internal square feet to square metres, e.g. 10.7639 becomes about 1.0;
                // any failure reads as 0.
                return floor.GetParameterDouble(BuiltInParameter.HOST_AREA_COMPUTED).FromApi(DisplayUnitType.DUT_SQUARE_METERS);
            }
            catch
            {
                return 0;
            }

        }

        /// <summary>
        /// 获取楼板的边界
        /// 如果是屋顶，则仅返回第一个轮廓
        /// </summary>
        /// <param name="floor">檐板对象</param>
        /// <returns></returns>
        public static List<Curve> GetBoundary(this Floor floor)
        {
            var ret = new List<Curve>();
            var geo = floor.get_Geometry(new Options());
            var s = FamilyInstanceExtend.GetSolids(geo);
            foreach (var solid in s)
            {
                if (solid == null)
                {
                    continue;
                }

                FaceArray fa = solid.Faces;
                var lface = fa.ToList<Face>();
                // The face with the largest area stands for the top or bottom face; on a tie the
                // first one found is used.
                double area = lface.Max(p => p.Area);
                var face = lface.Find(p => p.Area == area);
                var gs = face.EdgeLoops;
                foreach (EdgeArray ea in gs)
                {
                    if (ea.Size > 0)
                    {
                        foreach (Edge e in ea)
                        {
                            ret.Add(e.AsCurve());
                        }

                        // Only the first non-empty loop of the first solid is returned, so
                        // openings and further solids are left out.
                        return ret;
                    }
                }
            }

            return ret;
        }
    }
}
