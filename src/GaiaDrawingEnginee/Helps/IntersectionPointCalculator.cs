/*
 * Tests whether two segments cross in the x–z plane and computes the crossing point from the signs
 * of cross products. Process reads the four endpoints set by the constructor and returns a fresh
 * IntersectionPointCalculatedResult. The result's y comes from the first segment's start.
 */
using UnityEngine;

namespace GaiaDrawingEnginee.Helps
{
    public class IntersectionPointCalculator
    {
        protected Vector3 Line1EndPoint { get; private set; }
        protected Vector3 Line1StartPoint { get; private set; }
        protected Vector3 Line2StartPoint { get; private set; }
        protected Vector3 Line2EndPoint { get; private set; }

        public IntersectionPointCalculator(Vector3 line1Start, Vector3 line1End, Vector3 line2Start, Vector3 line2End)
        {
            this.Line1StartPoint = line1Start;
            this.Line1EndPoint = line1End;
            this.Line2StartPoint = line2Start;
            this.Line2EndPoint = line2End;
         }


        public IntersectionPointCalculatedResult Process()
        {

            IntersectionPointCalculatedResult result = new IntersectionPointCalculatedResult();
            // Starts as intersected; either side test below can clear it.
            result.IsIntersected = true;
            //判断是否通过向量叉乘获得交点   
            float d = (Line1StartPoint.x - Line2StartPoint.x) * (Line1EndPoint.z - Line2StartPoint.z) -
                                (Line1StartPoint.z - Line2StartPoint.z) * (Line1EndPoint.x - Line2StartPoint.x);
        
            float f =   (Line1StartPoint.x - Line2EndPoint.x) * (Line1EndPoint.z - Line2EndPoint.z) -
                                (Line1StartPoint.z - Line2EndPoint.z) * (Line1EndPoint.x - Line2EndPoint.x);

            if (d * f >= 0)
            {
                result.IntersectionPoint = new Vector3(0, 0);
                result.IsIntersected = false;
            }


            float e = (Line2StartPoint.x - Line1StartPoint.x) * (Line2EndPoint.z -Line1StartPoint.z) -
                                (Line2StartPoint.z - Line1StartPoint.z) * (Line2EndPoint.x - Line1StartPoint.x);

            float g = e + d - f;
            if (e * g >= 0)
            {
                result.IntersectionPoint = new Vector3(0, 0);
                result.IsIntersected = false;
            }

            //判断完毕 开始求交点
            if (result.IsIntersected)
            {

                // e / (f - d) is the fraction along segment 1 where the crossing lies; f - d is
                // nonzero here because d and f have opposite signs. Example: segment 1 from (0,0)
                // to (2,0) and segment 2 from (1,-1) to (1,1) in x,z give d = -2, f = 2, e = 2 and
                // g = -2, so the fraction is 0.5 and the point is x = 1, z = 0.
                float angle =  e / (f - d);

                float Pointx 
                     =  angle *  (Line1EndPoint.x - Line1StartPoint.x);
                     

                float Pointy 
                    =   angle *  (Line1EndPoint.z - Line1StartPoint.z);
                      
                result.IntersectionPoint = new Vector3(Line1StartPoint.x + Pointx, Line1StartPoint.y, Line1StartPoint.z + Pointy);
            }

            return result;
        }


    }
}
