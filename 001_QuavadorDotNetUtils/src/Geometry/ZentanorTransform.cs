/*
 * Holds a coordinate frame as three basis vectors plus an origin, which
 * ZentanorGeoUtil.TransformPoint combines as columns to map points. The fields start as the unit
 * X, Y and Z axes and a default ZentanorXYZ origin, so a new instance has identity bases. The
 * properties and the indexed get_Basis/set_Basis pair read and write the same fields, and
 * VectorRotate fills the bases through set_Basis.
 */
using System;

namespace QUAVADOR.DotNetUtils.Geometry
{
    public class ZentanorTransform
    {
        /// <summary>
        /// Defaults are the identity axes; GetTranslation relies on them staying untouched, so that
        /// only Origin moves points.
        /// </summary>
        private ZentanorXYZ m_BasisX = new ZentanorXYZ(1, 0, 0);
        private ZentanorXYZ m_BasisY = new ZentanorXYZ(0, 1, 0);
        private ZentanorXYZ m_BasisZ = new ZentanorXYZ(0, 0, 1);
        private ZentanorXYZ m_Origin = new ZentanorXYZ();

        public ZentanorXYZ BasisX
        {
            get
            {
                
                return m_BasisX;
            }
            set
            {
                m_BasisX = value;
            }
        }
        public ZentanorXYZ BasisY
        {
            get
            {
                return m_BasisY;

            }
            set
            {
                m_BasisY = value;
            }
        }
        public ZentanorXYZ BasisZ
        {
            get
            {
                return m_BasisZ;
            }
            set
            {
                m_BasisZ = value;
            }
        }
        public ZentanorXYZ Origin
        {
            get
            {
                return m_Origin;
            }
            set
            {
                m_Origin = value;
            }
        }

        /// <summary>
        /// Index 0, 1 and 2 select X, Y and Z; any other index returns a new default ZentanorXYZ rather
        /// than throwing.
        /// </summary>
        public ZentanorXYZ get_Basis(Int32 index)
        {
            ZentanorXYZ v = new ZentanorXYZ();
            switch (index)
            {
                case 0:
                    v = BasisX;
                    break;
                case 1:
                    v = BasisY;
                    break;
                case 2:
                    v = BasisZ;
                    break;

            }
            return v;
        }

        /// <summary>
        /// Indices 0, 1 and 2 write X, Y and Z; any other index matches no case and is ignored,
        /// leaving the frame unchanged.
        /// </summary>
        public void set_Basis(Int32 index, ZentanorXYZ ifcxyz)
        {
            switch (index)
            {
                case 0:
                    BasisX = ifcxyz;
                    break;
                case 1:
                    BasisY = ifcxyz;
                    break;
                case 2:
                    BasisZ = ifcxyz;
                    break;

            }
        }
    }
}
