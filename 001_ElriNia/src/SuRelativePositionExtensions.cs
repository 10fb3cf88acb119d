/*
 * Converts between the four sides of a rectangle (SuRelativePosition) and its four corners
 * (SuRelativeCornerPosition). A corner splits into a horizontal and a vertical side, two
 * perpendicular sides merge into a corner, and two corners that share a side merge into that side.
 * Break underlies GetOtherAdjacent and the side-with-corner IsAdjacent. Both Combine overloads
 * test adjacency first and throw NotSupportedException for pairs that do not fit. Direction
 * vectors treat Bottom as +y and Top as -y, and several switches send unlisted enum values to a
 * default branch that gives a fixed answer.
 */
using System;

namespace ElriNia
{
    /// <summary>
    /// SuRelativePosition확장
    /// </summary>
    public static class SuRelativePositionExtensions
    {
        /// <summary>
        /// 4방향코너 쪼개기
        /// </summary>
        /// <param name="ePos"></param>
        /// <param name="ePosHor"></param>
        /// <param name="ePosVer"></param>
        public static void Break(this SuRelativeCornerPosition ePos, out SuRelativePosition ePosHor, out SuRelativePosition ePosVer)
        {
            // Puts the corner's horizontal side in ePosHor and its vertical side in ePosVer. For
            // example, TopRight gives Right and Top.
            switch (ePos)
            {
                case SuRelativeCornerPosition.BottomLeft:
                    {
                        ePosHor = SuRelativePosition.Left;
                        ePosVer = SuRelativePosition.Bottom;
                        break;
                    }
                case SuRelativeCornerPosition.BottomRight:
                // The default shares the BottomRight branch, so any unlisted value splits into
                // Right and Bottom instead of failing.
                default:
                    {
                        ePosHor = SuRelativePosition.Right;
                        ePosVer = SuRelativePosition.Bottom;
                        break;
                    }
                case SuRelativeCornerPosition.TopRight:
                    {
                        ePosHor = SuRelativePosition.Right;
                        ePosVer = SuRelativePosition.Top;
                        break;
                    }
                case SuRelativeCornerPosition.TopLeft:
                    {
                        ePosHor = SuRelativePosition.Left;
                        ePosVer = SuRelativePosition.Top;
                        break;
                    }

            }
        }



        /// <summary>
        /// 4방향조합
        /// </summary>
        /// <param name="ePos1"></param>
        /// <param name="ePos2"></param>
        /// <returns></returns>
        public static SuRelativeCornerPosition Combine(this SuRelativePosition ePos1, SuRelativePosition ePos2)
        {
            // The order of the two sides does not matter: Top with Left and Left with Top both
            // give TopLeft. Parallel or equal sides, such as Left with Right, fail the adjacency
            // test and reach the exception.
            if (ePos1.IsAdjacent(ePos2))
            {
                if (ePos1 == SuRelativePosition.Left)
                {
                    if (ePos2 == SuRelativePosition.Top)
                    {
                        return SuRelativeCornerPosition.TopLeft;
                    }

                    if (ePos2 == SuRelativePosition.Bottom)
                    {
                        return SuRelativeCornerPosition.BottomLeft;
                    }
                }
                else if (ePos1 == SuRelativePosition.Right)
                {
                    if (ePos2 == SuRelativePosition.Top)
                    {
                        return SuRelativeCornerPosition.TopRight;
                    }

                    if (ePos2 == SuRelativePosition.Bottom)
                    {
                        return SuRelativeCornerPosition.BottomRight;
                    }
                }
                else if (ePos1 == SuRelativePosition.Top)
                {
                    if (ePos2 == SuRelativePosition.Left)
                    {
                        return SuRelativeCornerPosition.TopLeft;
                    }

                    if (ePos2 == SuRelativePosition.Right)
                    {
                        return SuRelativeCornerPosition.TopRight;
                    }
                }
                else if (ePos2 == SuRelativePosition.Left)
                {
                    return SuRelativeCornerPosition.BottomLeft;
                }
                else if (ePos2 == SuRelativePosition.Right)
                {
                    return SuRelativeCornerPosition.BottomRight;
                }
            }

            throw new NotSupportedException();
        }


        /// <summary>
        /// 4방향코너 조합
        /// </summary>
        /// <param name="ePos1"></param>
        /// <param name="ePos2"></param>
        /// <returns></returns>
        public static SuRelativePosition Combine(this SuRelativeCornerPosition ePos1, SuRelativeCornerPosition ePos2)
        {
            // Two corners that share a side return that side, in either order: TopLeft with
            // BottomLeft gives Left. Diagonal or identical corners fail the adjacency test and
            // throw.
            if (ePos1.IsAdjacent(ePos2))
            {
                if (ePos1 == SuRelativeCornerPosition.TopLeft)
                {
                    if (ePos2 == SuRelativeCornerPosition.TopRight)
                    {
                        return SuRelativePosition.Top;
                    }

                    if (ePos2 == SuRelativeCornerPosition.BottomLeft)
                    {
                        return SuRelativePosition.Left;
                    }
                }
                else if (ePos1 == SuRelativeCornerPosition.TopRight)
                {
                    if (ePos2 == SuRelativeCornerPosition.TopLeft)
                    {
                        return SuRelativePosition.Top;
                    }

                    if (ePos2 == SuRelativeCornerPosition.BottomRight)
                    {
                        return SuRelativePosition.Right;
                    }
                }
                else if (ePos1 == SuRelativeCornerPosition.BottomLeft)
                {
                    if (ePos2 == SuRelativeCornerPosition.BottomRight)
                    {
                        return SuRelativePosition.Bottom;
                    }

                    if (ePos2 == SuRelativeCornerPosition.TopLeft)
                    {
                        return SuRelativePosition.Left;
                    }
                }
                else if (ePos2 == SuRelativeCornerPosition.TopRight)
                {
                    return SuRelativePosition.Right;
                }
                else
                {
                    return SuRelativePosition.Bottom;
                }
            }

            throw new NotSupportedException();
        }



        /// <summary>
        /// 벡터반환
        /// </summary>
        /// <param name="eValue"></param>
        /// <returns></returns>
        public static StVector GetDirectionVector(this SuRelativePosition eValue)
        {
            // Unit vectors use a y axis that grows downward: Bottom is (0,1) and Top is (0,-1).
            // Right and any unlisted value give (1,0).
            switch (eValue)
            {
                case SuRelativePosition.Right:
                default:
                    {
                        return new StVector(1.0, 0.0);
                    }

                case SuRelativePosition.Bottom:
                    {
                        return new StVector(0.0, 1.0);
                    }

                case SuRelativePosition.Top:
                    {
                        return new StVector(0.0, -1.0);
                    }

                case SuRelativePosition.Left:
                    {
                        return new StVector(-1.0, 0.0);
                    }
            }
        }



        /// <summary>
        /// 크기를 가진 위치 벡터값 반환
        /// </summary>
        /// <param name="eDirection"></param>
        /// <param name="dXsize"></param>
        /// <param name="dYsize"></param>
        /// <returns></returns>
        public static StVector GetDirectionVector(this SuRelativePosition eDirection, double dXsize, double dYsize)
        {
            // The sign comes from the unit direction and the length from the size on the matching
            // axis: Top and Bottom use dYsize, while all others use dXsize. With sizes 3 and 5,
            // Left gives (-3,0) and Bottom gives (0,5).
            var vector = eDirection.GetDirectionVector();
            vector.Normalize();
            if (eDirection == SuRelativePosition.Top || eDirection == SuRelativePosition.Bottom)
            {
                vector *= dYsize;
            }
            else
            {
                vector *= dXsize;
            }

            return vector;
        }


        /// <summary>
        /// 반대방향
        /// </summary>
        /// <param name="ePos"></param>
        /// <returns></returns>
        public static SuRelativePosition GetOpposite(this SuRelativePosition ePos)
        {
            // The default maps Right, and any unlisted value, to Left.
            switch (ePos)
            {
                case SuRelativePosition.Bottom:
                    return SuRelativePosition.Top;
                case SuRelativePosition.Top:
                    return SuRelativePosition.Bottom;
                case SuRelativePosition.Left:
                    return SuRelativePosition.Right;
                default:
                    return SuRelativePosition.Left;
            }
        }



        /// <summary>
        /// 근접 코너방향 
        /// </summary>
        /// <param name="ePos"></param>
        /// <param name="ePos2"></param>
        /// <returns></returns>
        public static SuRelativePosition GetOtherAdjacent(this SuRelativeCornerPosition ePos, SuRelativePosition ePos2)
        {
            // Given a corner and one of its two sides, returns the other side: TopLeft with Top
            // gives Left, and TopLeft with Left gives Top. A side that does not belong to the
            // corner, such as Bottom for TopLeft, throws NotSupportedException.
            ePos.Break(out var ePosHor, out var ePosVer);
            if (ePosHor == ePos2)
            {
                return ePosVer;
            }

            if (ePosVer == ePos2)
            {
                return ePosHor;
            }

            throw new NotSupportedException();
        }




        /// <summary>
        /// 근접코너
        /// </summary>
        /// <param name="ePos"></param>
        /// <param name="ePos2"></param>
        /// <returns></returns>
        public static bool IsAdjacent(this SuRelativeCornerPosition ePos, SuRelativeCornerPosition ePos2)
        {
            // Two corners are adjacent when they share a side. A corner is not adjacent to itself
            // or to its diagonal, so TopRight with BottomLeft is false.
            switch (ePos)
            {
                case SuRelativeCornerPosition.TopRight:
                    {
                        if (ePos2 == SuRelativeCornerPosition.BottomRight)
                        {
                            return true;
                        }

                        return ePos2 == SuRelativeCornerPosition.TopLeft;
                    }
                case SuRelativeCornerPosition.BottomLeft:
                    {
                        if (ePos2 != SuRelativeCornerPosition.BottomRight)
                        {
                            return ePos2 == SuRelativeCornerPosition.TopLeft;
                        }

                        return true;
                    }
                case SuRelativeCornerPosition.BottomRight:
                    {
                        if (ePos2 == SuRelativeCornerPosition.BottomLeft)
                        {
                            return true;
                        }

                        return ePos2 == SuRelativeCornerPosition.TopRight;
                    }
                // The default sits above the TopLeft case, but C# chooses a case by value, so
                // TopLeft still uses its own branch. Only unlisted values reach this branch, and
                // they are treated like TopRight.
                default:
                    {
                        if (ePos2 == SuRelativeCornerPosition.BottomRight)
                        {
                            return true;
                        }

                        return ePos2 == SuRelativeCornerPosition.TopLeft;
                    }
                case SuRelativeCornerPosition.TopLeft:
                    {
                        if (ePos2 == SuRelativeCornerPosition.BottomLeft)
                        {
                            return true;
                        }

                        return ePos2 == SuRelativeCornerPosition.TopRight;
                    }
            }
        }


        /// <summary>
        /// 근접방향 체크
        /// </summary>
        /// <param name="ePos"></param>
        /// <param name="ePos2"></param>
        /// <returns></returns>
        public static bool IsAdjacent(this SuRelativePosition ePos, SuRelativePosition ePos2)
        {
            // Sides are adjacent only when perpendicular: Top or Bottom paired with Left or Right.
            // Top with Bottom, or a side with itself, is false.
            switch (ePos)
            {
                case SuRelativePosition.Top:
                case SuRelativePosition.Bottom:
                    {
                        if (ePos2 == SuRelativePosition.Left)
                        {
                            return true;
                        }

                        return ePos2 == SuRelativePosition.Right;
                    }
                // Left, Right and any unlisted value land here and count as adjacent only to Top
                // or Bottom.
                default:
                    {
                        if (ePos2 == SuRelativePosition.Top)
                        {
                            return true;
                        }

                        return ePos2 == SuRelativePosition.Bottom;
                    }
            }
        }


        /// <summary>
        /// 근접방향 체크2 (코너포함)
        /// </summary>
        /// <param name="ePos"></param>
        /// <param name="ePos2"></param>
        /// <returns></returns>
        public static bool IsAdjacent(this SuRelativePosition ePos, SuRelativeCornerPosition ePos2)
        {
            // True when the side is one of the corner's two sides: Top with TopRight is true, and
            // Bottom with TopRight is false. Because Break maps unlisted corners to BottomRight,
            // those are tested against Right and Bottom.
            ePos2.Break(out var ePosHor, out var ePosVer);
            return ePos == ePosHor || ePos == ePosVer;
        }


        /// <summary>
        /// 코너위치에서 상단에 있는지
        /// </summary>
        /// <param name="ePos"></param>
        /// <returns></returns>
        public static bool IsTop(this SuRelativeCornerPosition ePos)
        {
            // Only TopLeft and TopRight count as top. The bottom corners and unlisted values
            // return false.
            switch (ePos)
            {
                case SuRelativeCornerPosition.TopLeft:
                    return true;
                case SuRelativeCornerPosition.TopRight:
                    return true;
                default:
                    return false;
            }
        }



        /// <summary>
        /// 코너위치에서 좌측에 있는지
        /// </summary>
        /// <param name="ePos"></param>
        /// <returns></returns>
        public static bool IsLeft(this SuRelativeCornerPosition ePos)
        {
            // Only TopLeft and BottomLeft count as left. The right corners and unlisted values
            // return false.
            switch (ePos)
            {
                case SuRelativeCornerPosition.TopLeft:
                    return true;
                case SuRelativeCornerPosition.BottomLeft:
                    return true;
                default:
                    return false;
            }
        }
    }
}
