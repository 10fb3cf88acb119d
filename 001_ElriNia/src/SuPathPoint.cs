/*
 * Node of a doubly linked path, holding a point value and whether it is an end or a control point.
 * Append links forward and enforces a type rule around control points. The Disconnect methods
 * clear links on both sides, and IsSibling walks the chain to test membership.
 */
using System;

namespace ElriNia
{
    [Serializable]
    public class SuPathPoint
    {
        private SuPathPoint nextMo;
        private SuPathPoint prevMo;
        private StPoint pointValue;

        private SuPathPointType pointType;

        public SuPathPoint(StPoint value, SuPathPointType type)
        {
            pointValue = value;
            pointType = type;
        }

        public StPoint Value
        {
            get { return pointValue; }
            set
            {
                if (value != pointValue)
                {
                    pointValue = value;
                }
            }
        }

        public SuPathPointType PointType
        {
            get { return pointType; }
        }

        public SuPathPoint NextMo
        {
            get { return nextMo; }
        }

        public SuPathPoint PrevMo
        {
            get { return prevMo; }
        }

        public bool IsEndPoint()
        {
            return pointType == SuPathPointType.End;
        }

        public bool IsControlPoint()
        {
            return pointType == SuPathPointType.Control;
        }

        /// <summary>
        /// Walks forward and stops if it returns to this node, as in a closed ring, then walks
        /// backward for an open chain; a null argument yields true once either walk reaches the
        /// end.
        /// </summary>
        public bool IsSibling(SuPathPoint mo)
        {
            SuPathPoint suPathPoint = nextMo;
            while (suPathPoint != null)
            {
                if (suPathPoint == mo)
                {
                    return true;
                }
                if (suPathPoint == this)
                {
                    return false;
                }
                suPathPoint = suPathPoint.nextMo;
            }
            if (suPathPoint == mo)
            {
                return true;
            }
            suPathPoint = prevMo;
            while (suPathPoint != null)
            {
                if (suPathPoint == mo)
                {
                    return true;
                }
                suPathPoint = suPathPoint.prevMo;
            }
            return suPathPoint == mo;
        }

        public void Disconnect()
        {
            DisconnectFromNext();
            DisconnectFromPrev();
        }

        public void DisconnectFromPrev()
        {
            if (prevMo != null)
            {
                prevMo.nextMo = null;
            }
            prevMo = null;
        }

        public void DisconnectFromNext()
        {
            if (nextMo != null)
            {
                nextMo.prevMo = null;
            }
            nextMo = null;
        }

        public void Append(SuPathPoint mo)
        {
            // Non-control nodes and a control with no predecessor link freely; otherwise the
            // appended point must differ in type from the predecessor, so end, control, end
            // throws.
            if (PointType != SuPathPointType.Control || prevMo == null)
            {
                // Only this node's next and the new node's previous are set; a former next node
                // still points back to this one.
                nextMo = mo;
                mo.prevMo = this;
                return;
            }
            if (prevMo.PointType == mo.PointType)
            {
                throw new Exception("Invalid path.");
            }
            nextMo = mo;
            mo.prevMo = this;
        }

        /// <summary>
        /// Exchanges only this node's own links; neighbours are not updated.
        /// </summary>
        public void Swap()
        {
            SuPathPoint suPathPoint = nextMo;
            nextMo = prevMo;
            prevMo = suPathPoint;
        }
    }
}
