/*
 * Turns a press into a pick once drag calls made during that press have added up more than 0.2
 * seconds of frame time. onPressed records the candidate, onDragged times it, and onReleased
 * clears both nodes and the timer.
 */
using UnityEngine;

public class PickMgr<T>
{
    public class Node
    {
        public T data;

        public Node(T t)
        {
            data = t;
        }

        public T Data
        {
            get { return data; }
            set { data = value; }
        }


    }

    private Node _pPress;
    private Node _pPick;

    public Node pPress
    {
        get { return _pPress; }
        set { _pPress = value; }
    }

    public Node pPick
    {
        get { return _pPick; }
        set { _pPick = value; }
    }

    public float tmPick;

    public int xPick, yPick;

    public void onPressed(T t)
    {
        pPress = new Node(t);
    }

    public bool onDragged(int x, int y)
    {
        xPick = x;
        yPick = y;

        // tmPick grows only while a press is pending and resets only in onReleased; at 0.06 s per
        // frame the fourth drag call reaches 0.24 and returns true.
        if (pPress != null)
        {
            tmPick += Time.deltaTime;
            if (tmPick > 0.2f)
            {
                pPick = pPress;
                pPress = null;
                return true;
            }
        }
        return false;
    }

    public void onReleased()
    {
        tmPick = 0;
        _pPress = _pPick = null;
    }
}
