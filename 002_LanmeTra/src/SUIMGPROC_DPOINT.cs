/*
 * Stores an X/Y pair of doubles as a value type with exact-match equality. It converts to and from
 * StPoint by copying the two coordinates across, with no scaling.
 */
using System;
using ElriNia;

namespace LanmeTra {
    public struct SUIMGPROC_DPOINT {
        public double dX;
        public double dY;

        public SUIMGPROC_DPOINT(double dX, double dY) {
            this.dX = dX;
            this.dY = dY;
        }

        public SUIMGPROC_DPOINT(SUIMGPROC_DPOINT pnt) {
            dX = pnt.dX;
            dY = pnt.dY;
        }

        public SUIMGPROC_DPOINT(StPoint pnt) {
            dX = pnt.X;
            dY = pnt.Y;
        }

        public override bool Equals(object obj) {
            if (!(obj is SUIMGPROC_DPOINT)) {
                return false;
            } else {
                var g = (SUIMGPROC_DPOINT)obj;

                // Exact comparison: (0.1 + 0.2, 0) does not equal (0.3, 0), and a point holding
                // NaN never equals itself.
                return dX == g.dX && dY == g.dY;
            }
        }

        public override int GetHashCode() {
            // Built from dX and dY, which Equals compares; 0.0 and -0.0 hash alike.
            return HashCode.Combine(dX, dY);
        }

        public static bool operator ==(SUIMGPROC_DPOINT st1, SUIMGPROC_DPOINT st2) {
            return st1.Equals(st2);
        }

        public static bool operator !=(SUIMGPROC_DPOINT st1, SUIMGPROC_DPOINT st2) {
            return !st1.Equals(st2);
        }

        /// <summary>
        /// Reverses the StPoint constructor above: dX becomes the first argument and dY the second.
        /// </summary>
        public StPoint ToGeometryPoint() {
            return new StPoint(dX, dY);
        }
    }
}
