/*
 * Checks the affine transform type: identity and equality, translation, rotation, scaling, skewing
 * and mirroring, composition by product, Append and Prepend, the Pre variants, and inversion. It
 * also transforms rectangles and relative positions, then covers the unit conversions and the
 * rounding extension. Each case applies a transform to a small point whose result can be traced by
 * hand, and a step's place in the order decides the outcome.
 */
using System;
using ElriNia;
using Xunit;
using static Approx;

public class TransformTests
{
    [Fact]
    public void NewTransformIsTheIdentityAndTranslateKeepsTheLinearPart()
    {
        var identity = new SuTransform();
        Assert.True(identity.IsIdentity);
        Assert.Equal(new StPoint(3, 4), identity.Transform(new StPoint(3, 4)));
        var explicitIdentity = new SuTransform();
        // Scale(1, 1) leaves the matrix as it was, so == finds it equal to a fresh transform.
        explicitIdentity.Scale(1, 1);
        Assert.True(identity == explicitIdentity);

        var moved = new SuTransform();
        moved.Translate(5, -2);
        Assert.False(moved.IsIdentity);
        Assert.True(moved.TranslatesOnly());
        Assert.Equal(new StPoint(6, -1), moved.Transform(new StPoint(1, 1)));
        // The vector (1, 1) comes back unchanged, so translation does not apply to vectors.
        Assert.Equal(new StVector(1, 1), moved.Transform(new StVector(1, 1)));
        // Clearing the translation of a transform that only translates leaves the identity.
        moved.ResetTranslation();
        Assert.True(moved.IsIdentity);
    }

    [Fact]
    public void RotationsScalesAndSkewsAreAppendedInOrder()
    {
        var rotate = new SuTransform();
        rotate.Rotate(90);
        var rotate90 = new SuTransform();
        rotate90.Rotate90();
        Near(rotate90.Transform(new StPoint(2, 3)), rotate.Transform(new StPoint(2, 3)));
        // A rotation of 90 maps (2, 3) to (-3, 2), which matches Rotate90.
        Near(new StPoint(-3, 2), rotate.Transform(new StPoint(2, 3)));

        var scaleThenMove = new SuTransform();
        scaleThenMove.Scale(2);
        scaleThenMove.Translate(1, 0);
        // Steps run in call order: (2, 2) scales to (4, 4), then moves to (5, 4).
        Assert.Equal(new StPoint(5, 4), scaleThenMove.Transform(new StPoint(2, 2)));
        // PreTranslate runs ahead of the existing steps: (2, 2) becomes (3, 3), then (6, 6), then
        // (7, 6).
        scaleThenMove.PreTranslate(1, 1);
        Assert.Equal(new StPoint(7, 6), scaleThenMove.Transform(new StPoint(2, 2)));
        // ScalePrepend now runs first: (4, 2) becomes (2, 1), then (3, 2), then (6, 4), then (7,
        // 4).
        scaleThenMove.ScalePrepend(0.5);
        Assert.Equal(new StPoint(7, 4), scaleThenMove.Transform(new StPoint(4, 2)));

        var around = new SuTransform();
        // A half turn about (5, 5) sends (0, 0) to the opposite point, (10, 10).
        around.RotateAt(180, 5, 5);
        Near(new StPoint(10, 10), around.Transform(new StPoint(0, 0)));

        var skew = new SuTransform();
        skew.SkewX(45);
        // SkewX(45) adds y times tan 45 to x, so (1, 2) becomes (3, 2).
        Near(new StPoint(3, 2), skew.Transform(new StPoint(1, 2)));
        Assert.False(skew.PreservesParLinesAndOnlyRotatesBy90());

        var mirror = new SuTransform();
        mirror.MirrorX();
        Assert.Equal(new StPoint(-1, 2), mirror.Transform(new StPoint(1, 2)));
    }

    [Fact]
    public void ProductAppendPrependAndInverse()
    {
        var a = new SuTransform();
        a.Rotate(30);
        a.Translate(4, 1);
        var b = new SuTransform();
        b.Scale(2, 3);
        var p = new StPoint(1, 2);
        // a * b applies a first and then b.
        Near(b.Transform(a.Transform(p)), (a * b).Transform(p));

        var appended = new SuTransform();
        appended.Append(a);
        appended.Append(b);
        // Appending a and then b to the identity equals a * b, and prepending a to b gives the
        // same matrix.
        Assert.True(appended == a * b);
        var prepended = new SuTransform();
        prepended.Append(b);
        prepended.Prepend(a);
        Assert.True(prepended.Equals(a * b));

        Near(p, (a * b).Inverse().Transform((a * b).Transform(p)));
        var singular = new SuTransform();
        // Scaling x by 0 makes the matrix singular, so Inverse throws.
        singular.Scale(0, 1);
        Assert.Throws<SuInvalidTransformException>(() => singular.Inverse());
    }

    [Fact]
    public void RectTransformRequiresAxisParallelResults()
    {
        var rotate = new SuTransform();
        rotate.Rotate90();
        // (x, y) turns to (-y, x). y = 1 to 4 becomes x = -4 to -1, and x = 1 to 3 becomes y = 1
        // to 3, which gives (-4, 1) with size 3 by 2.
        Assert.Equal(new StRect(-4, 1, 3, 2), rotate.Transform(new StRect(1, 1, 2, 3)));
        Assert.True(rotate.TransformSafe(new StRect(1, 1, 2, 3), out StRect safe));
        Assert.Equal(new StRect(-4, 1, 3, 2), safe);

        var tilted = new SuTransform();
        tilted.Rotate(30);
        // At 30 degrees the rectangle is no longer axis-parallel. Transform with true throws,
        // while TransformSafe returns false instead.
        Assert.Throws<SuInvalidTransformException>(() => tilted.Transform(new StRect(0, 0, 1, 1), true));
        Assert.False(tilted.TransformSafe(new StRect(0, 0, 1, 1), out _));
        // Right, along (1, 0), turns to (0, 1), which maps to Bottom.
        Assert.Equal(SuRelativePosition.Bottom, rotate.Transform(SuRelativePosition.Right));
    }

    [Fact]
    public void UnitConversions()
    {
        Near(25.4, SuConvertUnits.InchToMm(1));
        Near(1, SuConvertUnits.SpaceUnitToSpaceUnit(25.4, SpaceUnit.Mm, SpaceUnit.Inch));
        Near(2.5, SuConvertUnits.SpaceUnitToMm(100, SpaceUnit.MmTwentyFiveThousandth));
        Near(180, SuConvertUnits.RadiansToDegrees(Math.PI));
        // Both location and size are converted: 254 mm is 10 inches and 127 mm is 5 inches.
        StRect inInch = SuConvertUnits.SpaceUnitToSpaceUnit(new StRect(254, 127, 254, 127), SpaceUnit.Mm, SpaceUnit.Inch);
        Near(new StPoint(10, 5), inInch.Location);
        Near(10, inInch.Width);
        Near(5, inInch.Height);
        Assert.Throws<NotSupportedException>(() => SuConvertUnits.SpaceUnitToMm(1, SpaceUnit.Undefined));
    }

    [Fact]
    public void RoundingIsBankersRounding()
    {
        // Ties go to the even neighbour, so 2.5 gives 2 and 3.5 gives 4, while -2.7 simply goes to
        // -3.
        Assert.Equal(2.0, 2.5.RoundWithConvertedDecimalValues());
        Assert.Equal(4.0, 3.5.RoundWithConvertedDecimalValues());
        Assert.Equal(-3.0, (-2.7).RoundWithConvertedDecimalValues());
    }
}
