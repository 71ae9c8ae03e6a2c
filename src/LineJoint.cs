/*
 * Holds line segments built around a bounds box, each with its own show and label flags, and
 * decides per side whether a segment points the right way to be drawn. onWall switches the test
 * axes: up and down use y on a wall and z on the floor plane, while left and right are tested on x
 * only off the wall.
 */
using UnityEngine;

public class OnWallLineJoint {
    public bool onWall;
    public Bounds bounds;
    public LineJoint up;
    public LineJoint down;
    public LineJoint left;
    public LineJoint right;
    public LineJoint HeightUp;
    public LineJoint HeightDown;
    public OnWallLineJoint() {
        this.up = new LineJoint();
        this.down = new LineJoint();
        this.left = new LineJoint();
        this.right = new LineJoint();
        this.HeightUp = new LineJoint();
        this.HeightDown = new LineJoint();
    }


    /// <summary>
    /// 上线段是否在bouds范围内
    /// </summary>
    /// <returns><c>true</c>, if in bounds was uped, <c>false</c> otherwise.</returns>
    public bool upInBounds() {
        // True when the segment runs toward larger y on a wall or larger z otherwise; e.g. begin.z
        // 1 and end.z 3 gives true, and equal values give false. The result is also stored in
        // up.isShow.
        bool isInBounds = onWall ? this.up.begin.y < this.up.end.y : this.up.begin.z < this.up.end.z;
        this.up.isShow = isInBounds;
        return isInBounds;
    }

    /// <summary>
    /// 下线段是否在bouds范围内
    /// </summary>
    /// <returns><c>true</c>, if in bounds was down, <c>false</c> otherwise.</returns>
    public bool downInBounds() {
        bool isInBounds = onWall ? this.down.begin.y > this.down.end.y : this.down.begin.z > this.down.end.z;
        this.down.isShow = isInBounds;
        return isInBounds;
    }
    /// <summary>
    /// 左线段是否在bouds范围内
    /// </summary>
    /// <returns><c>true</c>, if in bounds was down, <c>false</c> otherwise.</returns>
    public bool leftInBounds() {
        bool isInBounds = false;
        if (onWall)
        {
            // On a wall left and right are always shown; only the off-wall case tests direction.
            isInBounds = true;
        }
        else {
            isInBounds = this.left.begin.x > this.left.end.x;
        }

        this.left.isShow = isInBounds;
        return isInBounds;
    }
    /// <summary>
    /// 右线段是否在bouds范围内
    /// </summary>
    /// <returns><c>true</c>, if in bounds was down, <c>false</c> otherwise.</returns>
    public bool rightInBounds() {
        bool isInBounds = false;
        if (onWall)
        {
            isInBounds = true;
        }
        else {
            isInBounds = this.right.begin.x < this.right.end.x;
        }

        this.right.isShow = isInBounds;
        return isInBounds;
    }
}

public class LineJoint{
    public bool isShow = true;
    public bool showLabel;
	public Vector3 begin;
	public Vector3 end;

	public Vector3 center{
		get{
			// Same as (begin + end) / 2 per axis; begin (0,0,0) and end (4,2,0) give (2,1,0).
			float cx  = (this.begin.x - this.end.x)/2f + this.end.x;
			float cy = (this.begin.y-this.end.y)/2f + this.end.y;
			float cz = (this.begin.z - this.end.z)/2f + this.end.z;
			return new Vector3(cx,cy,cz);
		}
	}

	public float length{
		get{
			return (Vector3.Distance(this.begin , this.end));
		}
	}

	/// <summary>
	/// isShow keeps its true initializer and showLabel stays false.
	/// </summary>
	public LineJoint(){
        this.begin = Vector3.zero;
        this.end = Vector3.zero;
	}
	public LineJoint(Vector3 b , Vector3 e){
        this.begin = b;
        this.end = e;
        this.showLabel = false;
	}
	public LineJoint(Vector3 b , Vector3 e,bool showlabel){
        this.begin = b;
        this.end = e;
        this.showLabel = showlabel;
	}
	public void setValue(Vector3 b , Vector3 e,bool showlabel){
        this.begin = b;
        this.end = e;
        this.showLabel = showlabel;
	}
	/// <summary>
	/// Copies position and label flag only; the target keeps its own isShow.
	/// </summary>
	public void setValue(LineJoint line){
        this.begin = line.begin;
        this.end = line.end;
        this.showLabel = line.showLabel;
	}
}
