// Stand-in for the host's API (Revit): B-rep faces (general, planar, cylindrical) and their array, written from the callers in 002.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public abstract class Face : GeometryObject
    {
        public abstract double Area { get; }

        public abstract EdgeArrayArray EdgeLoops { get; }

        public abstract XYZ Evaluate(UV params_);

        public abstract BoundingBoxUV GetBoundingBox();

        public abstract IntersectionResult Project(XYZ point);

        public abstract Mesh Triangulate();
    }

    public class PlanarFace : Face
    {
        public XYZ FaceNormal => throw new NotImplementedException();
        public XYZ Origin => throw new NotImplementedException();
        public override double Area => throw new NotImplementedException();
        public override EdgeArrayArray EdgeLoops => throw new NotImplementedException();
        public override XYZ Evaluate(UV params_) => throw new NotImplementedException();
        public override BoundingBoxUV GetBoundingBox() => throw new NotImplementedException();
        public override IntersectionResult Project(XYZ point) => throw new NotImplementedException();
        public override Mesh Triangulate() => throw new NotImplementedException();
    }

    public class CylindricalFace : Face
    {
        public override double Area => throw new NotImplementedException();
        public override EdgeArrayArray EdgeLoops => throw new NotImplementedException();
        public override XYZ Evaluate(UV params_) => throw new NotImplementedException();
        public override BoundingBoxUV GetBoundingBox() => throw new NotImplementedException();
        public override IntersectionResult Project(XYZ point) => throw new NotImplementedException();
        public override Mesh Triangulate() => throw new NotImplementedException();
    }

    public class FaceArray : IEnumerable
    {
        private readonly List<Face> _faces = new List<Face>();

        public FaceArray() { }

        public int Size => _faces.Count;

        public Face this[int index] => _faces[index];

        public void Append(Face face) => _faces.Add(face);

        public IEnumerator GetEnumerator() => _faces.GetEnumerator();
    }
}
