/*
 * Hands out ready-made selection filters through static properties. Most getters build their
 * filter on first access and keep it in a static field, so later calls share one instance, while
 * All and FilledRegion build a new one on every call. Cached filters come from parameterless
 * constructors and so carry no extra predicate; callers that need one construct the filter class
 * themselves.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;

namespace QUAVADOR.RevitUtils.Extends
{
    /// <summary>
    /// 选择过滤器
    /// 基本用法：
    /// 1. 先引用SelectionFilters;
    /// 2. 调用相应的过滤器即可。
    ///    如：对于梁的调用： var filter = SelectionFilters.Beam;
    ///    所有特殊过滤器都在这里，
    ///    如果可以用通过的方式完成，则使用通用的方式；
    ///    如果有特殊处理，则再建立新类。
    /// </summary>
    public static class SelectionFilters
    {
        /// <summary>
        /// 所有元素
        /// 效果等同于不进行过滤的效果
        /// </summary>
        public static AllElementSelectionFilter All
        {
            // A new instance on each access; nothing is cached for this filter.
            get { return new AllElementSelectionFilter(); }
        }
        /// <summary>
        /// 楼层线过滤器
        /// </summary>
        public static SelectionFilter<Level> Level
        {
            // The ?? assignment stores the filter on first read, so every later read returns that
            // same object.
            get { return _mLevel ?? (_mLevel = new SelectionFilter<Level>()); }
        }
        /// <summary>
        /// 轴网过滤器
        /// </summary>
        public static SelectionFilter<Grid> Grid
        {
            // Accepts Grid elements and any subclass, since SelectionFilter<T> uses an is-test.
            get { return _mGrid ?? (_mGrid = new SelectionFilter<Grid>()); }
        }
        /// <summary>
        /// 墙过滤器
        /// </summary>
        public static SelectionFilter<Wall> Wall
        {
            // Written as two statements but caches in the same way as the other getters.
            get { _mWall = _mWall ?? new SelectionFilter<Wall>(); return _mWall; }
        }
        /// <summary>
        /// 填充区过滤器
        /// </summary>
        public static SelectionFilter<FilledRegion> FilledRegion
        {
            // Unlike its neighbours this getter never caches, so two reads give two different
            // objects.
            get { return new SelectionFilter<FilledRegion>(); }
        }
        /// <summary>
        /// 标记过滤器
        /// </summary>
        public static SelectionFilter<IndependentTag> Tag
        {
            // Shared filter accepting IndependentTag elements and their subclasses through the
            // type test.
            get { return _mTag ?? (_mTag = new SelectionFilter<IndependentTag>()); }
        }
        /// <summary>
        /// 幕墙过滤器，包括嵌板和轮廓
        /// </summary>
        public static CurtainWallFilter CurtainWall
        {
            // Accepts only Wall elements whose wall type is of curtain kind; every other element
            // is rejected by CurtainWallFilter.
            get { return _mCurtainWall ?? (_mCurtainWall = new CurtainWallFilter()); }
        }
        /// <summary>
        /// 楼板
        /// </summary>
        public static SelectionFilter<Floor> Floor
        {
            // Shared filter accepting Floor elements and their subclasses through the type test.
            get { return _mFloor ?? (_mFloor = new SelectionFilter<Floor>()); }
        }
        /// <summary>
        /// 门窗
        /// </summary>
        public static DoorSelectionFilter Door
        {
            // Acceptance rests wholly on the IsDoor extension that DoorSelectionFilter calls.
            get { return _mDoor ?? (_mDoor = new DoorSelectionFilter()); }
        }
        /// <summary>
        /// 详图组
        /// </summary>
        public static GroupSelectionFilter Group
        {
            // Only elements in the detail-group category pass; the test is by category alone.
            get { return _mGroup ?? (_mGroup = new GroupSelectionFilter()); }
        }
        /// <summary>
        /// 梁
        /// </summary>
        public static BeamSelectionFilter Beam
        {
            // Built without a predicate, so any family instance that passes IsBeam is accepted.
            get { return _mBeam ?? (_mBeam = new BeamSelectionFilter()); }
        }
        /// <summary>
        /// 正筋
        /// </summary>
        public static PositiveSteelSelectionFilter PositiveSteel
        {
            // Accepts detail components whose type name holds the marker text checked by
            // PositiveSteelSelectionFilter.
            get { return _pSteel ?? (_pSteel = new PositiveSteelSelectionFilter()); }
        }
        /// <summary>
        /// 负筋
        /// </summary>
        public static NegativeSteelSelectionFilter NegativeSteel
        {
            // Counterpart of PositiveSteel, checking the other marker text.
            get { return _nSteel ?? (_nSteel = new NegativeSteelSelectionFilter()); }
        }
        /// <summary>
        /// 梁线(梁，带有Location斜线)
        /// </summary>
        public static BeamLineSelectionFilter BeamLine
        {
            // Only beams whose location resolves to a line are accepted.
            get { return _mBeamLine ?? (_mBeamLine = new BeamLineSelectionFilter()); }
        }
        /// <summary>
        /// 通用构件
        /// </summary>
        public static ElementSelectionFilter Element
        {
            // Cached like the rest; its acceptance rule lives in ElementSelectionFilter.
            get { return _mElement ?? (_mElement = new ElementSelectionFilter()); }
        }
        /// <summary>
        /// 结构柱
        /// </summary>
        public static StColumnSelectionFilter StColumn
        {
            // The cached instance has no extra predicate, so it accepts every element passing
            // IsStColumn; a narrowed variant needs its own instance.
            get { return _mStColumn ?? (_mStColumn = new StColumnSelectionFilter()); }
        }
        /// <summary>
        /// 特殊模型库元素
        /// </summary>
        public static SpecialEquipmentSelectionFilter SpecialEquipment
        {
            // Created on first read and then shared by every caller.
            get { return _mSpecialEquipment ?? (_mSpecialEquipment = new SpecialEquipmentSelectionFilter()); }
        }
        /// <summary>
        /// 建筑柱
        /// </summary>
        public static AcColumnSelectionFilter AcColumn
        {
            // Relies on IsAcColumn alone; AllColumn also admits IsStColumn matches.
            get { return _mAcColumn ?? (_mAcColumn = new AcColumnSelectionFilter()); }
        }
        /// <summary>
        /// 所有柱
        /// </summary>
        public static AllColumnSelectionFilter AllColumn
        {
            // An element passing either column test is accepted.
            get { return _mAllColumn ?? (_mAllColumn = new AllColumnSelectionFilter()); }
        }
        /// <summary>
        /// 梁及墙
        /// </summary>
        public static BeamAndWallSelectionFilter BeamAndWall
        {
            // Walls by category, or elements passing IsStructuralFraming.
            get { return _mBeamAndWall ?? (_mBeamAndWall = new BeamAndWallSelectionFilter()); }
        }
        /// <summary>
        /// 梁及柱
        /// </summary>
        public static BeamAndColumnSelectionFilter BeamAndColumn
        {
            // Elements matching IsStColumn or IsStructuralFraming.
            get { return _mBeamAndColumn ?? (_mBeamAndColumn = new BeamAndColumnSelectionFilter()); }
        }
        /// <summary>
        /// 墙顶面
        /// </summary>
        public static WallVerticalFaceSelectionFilter WallVerticalFace
        {
            // Cached on first read like the other face and element filters.
            get { return _mWallVerticalFace ?? (_mWallVerticalFace = new WallVerticalFaceSelectionFilter()); }
        }
        /// <summary>
        /// 基础
        /// </summary>
        public static FoundationSelectionFilter Foundation
        {
            // Same lazy pattern; the first caller creates the shared instance.
            get { return _mFoundation ?? (_mFoundation = new FoundationSelectionFilter()); }
        }
        /// <summary>
        /// 房间
        /// </summary>
        public static SelectionFilter<Room> Room
        {
            // Because the null branch returns a throwaway filter without storing it, each read
            // yields a distinct object, unlike the cached getters.
            get { if (_mRoom == null) return new SelectionFilter<Room>(); else return _mRoom; }
        }
        /// <summary>
        /// 标注
        /// </summary>
        public static SelectionFilter<Dimension> Dimension
        {
            // Shared filter accepting Dimension elements and their subclasses through the type
            // test.
            get { return _mDimension ?? (_mDimension = new SelectionFilter<Dimension>()); }
        }
        /// <summary>
        /// 详图线
        /// </summary>
        public static SelectionFilter<DetailCurve> DetailiCurve
        {
            // Shared filter accepting DetailCurve elements and their subclasses through the type
            // test.
            get { return _mDetailCurve ?? (_mDetailCurve = new SelectionFilter<DetailCurve>()); }
        }
        /// <summary>
        /// 文字
        /// </summary>
        public static SelectionFilter<TextNote> TextNote
        {
            // Shared filter accepting TextNote elements and their subclasses.
            get { return _mTextNote ?? (_mTextNote = new SelectionFilter<TextNote>()); }
        }
        /// <summary>
        /// 参照平面
        /// </summary>
        public static SelectionFilter<ReferencePlane> ReferencePlane
        {
            // ReferencePlane elements and their subclasses; the instance is kept in _mRefPlan.
            get { return _mRefPlan ?? (_mRefPlan = new SelectionFilter<ReferencePlane>()); }
        }
        /// <summary>
        /// 墙梁柱的过滤器
        /// </summary>
        public static WallBeamColumnSelectionFilter WallBeamColumn
        {
            // Shared instance, created on first read.
            get { return _mWallBeamColumn ?? (_mWallBeamColumn = new WallBeamColumnSelectionFilter()); }
        }
        /// <summary>
        /// 墙梁柱顶面的过滤器
        /// </summary>
        public static WallBeamColumnVerticalFaceSelectionFilter WallBeamColumnVerticalFace
        {
            // Cached in the same way; later reads return the first instance.
            get { return _mWallBeamColumnVerticalFace ?? (_mWallBeamColumnVerticalFace = new WallBeamColumnVerticalFaceSelectionFilter()); }
        }
        /// <summary>
        /// 线集
        /// </summary>
        public static LineSelectionFilter Lines
        {
            // Created lazily and then shared across callers.
            get { return _mLines ?? (_mLines = new LineSelectionFilter()); }
        }
        /// <summary>
        /// These backing fields start null and are filled on first access by the matching getter,
        /// except _mRoom, which is never filled.
        /// </summary>
        private static SelectionFilter<Level> _mLevel = null;
        private static SelectionFilter<Grid> _mGrid = null;
        private static SelectionFilter<Wall> _mWall = null;
        private static SelectionFilter<IndependentTag> _mTag = null;
        private static CurtainWallFilter _mCurtainWall = null;
        private static SelectionFilter<Floor> _mFloor = null;
        private static DoorSelectionFilter _mDoor = null;
        private static GroupSelectionFilter _mGroup = null;
        private static BeamSelectionFilter _mBeam = null;
        private static PositiveSteelSelectionFilter _pSteel = null;
        private static NegativeSteelSelectionFilter _nSteel = null;
        private static BeamLineSelectionFilter _mBeamLine = null;
        private static ElementSelectionFilter _mElement = null;
        private static StColumnSelectionFilter _mStColumn = null;
        private static SpecialEquipmentSelectionFilter _mSpecialEquipment = null;
        private static AcColumnSelectionFilter _mAcColumn = null;
        private static AllColumnSelectionFilter _mAllColumn = null;
        private static BeamAndWallSelectionFilter _mBeamAndWall = null;
        private static BeamAndColumnSelectionFilter _mBeamAndColumn = null;
        private static WallVerticalFaceSelectionFilter _mWallVerticalFace = null;
        private static FoundationSelectionFilter _mFoundation = null;
        private static SelectionFilter<Room> _mRoom = null;
        private static SelectionFilter<Dimension> _mDimension = null;
        private static SelectionFilter<DetailCurve> _mDetailCurve = null;
        private static SelectionFilter<TextNote> _mTextNote = null;
        private static SelectionFilter<ReferencePlane> _mRefPlan = null;
        private static WallBeamColumnSelectionFilter _mWallBeamColumn = null;
        private static WallBeamColumnVerticalFaceSelectionFilter _mWallBeamColumnVerticalFace = null;
        private static LineSelectionFilter _mLines = null;
    }
}
