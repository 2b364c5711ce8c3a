/*
 * Implements a rotating disc in a path puzzle, using Dial input with its own snapping. It holds up
 * to eight fixed slots read from child Slot nodes, plus link points that pair positions across the
 * disc. Snapping shifts the link points' positions in steps modulo 8 while the slots stay put.
 * Each slot names a neighbouring slot by id, on another turntable or on the TurntableWorkspace,
 * and the workspace follows slot to slot and link to link to judge whether paths are complete.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
public class Turntable : Dial
{

    public class Slot
    {
        public string id;
        public string otherSlotID;
        public int slotNum;
        public bool start;
        public bool finish;
        public Widget Parent;
        public string connectedScript = null;
        public string disconnectedScript = null;
        public string finalSlotid;

        public Slot(string id, int num, string otherID, Widget parent)
        {
            this.id = id;
            slotNum = num;
            otherSlotID = otherID;
            Parent = parent;
        }

        /// <summary>
        /// Finds the slot named by otherSlotID among the workspace's turntables and the workspace's
        /// own slots. A turntable slot searches turntables first and a workspace slot searches its
        /// own list first, and the first id match wins.
        /// </summary>
        public Turntable.Slot GetNextSlot()
        {
            if (String.IsNullOrEmpty(otherSlotID))
                return null;
            if (Parent is Turntable)
            {
                foreach (Turntable t in ((TurntableWorkspace)Parent.getParent()).getChildren().OfType<Turntable>())
                {
                    foreach (Slot s in t.Slots)
                    {
                        if (s != null && s.id == otherSlotID)
                            return s;
                    }
                }
                foreach (Slot s in ((TurntableWorkspace)Parent.getParent()).Slots)
                {
                    if (s.id == otherSlotID)
                        return s;
                }
                return null;
            }
            else if (Parent is TurntableWorkspace)
            {
                foreach (Slot s in ((TurntableWorkspace)Parent).Slots)
                {
                    if (s.id == otherSlotID)
                        return s;
                }
                foreach (Turntable t in Parent.getChildren().OfType<Turntable>())
                {
                    foreach (Slot s in t.Slots)
                    {
                        if (s != null && s.id == otherSlotID)
                            return s;
                    }
                }
                return null;
            }
            else
                return null;
        }

        public void Connected()
        {
            if (!String.IsNullOrEmpty(connectedScript))
            {
                Service.get<Service_Scripting>().runScript(connectedScript);
            }
        }

        public void Disconnected()
        {
            if (!String.IsNullOrEmpty(disconnectedScript))
            {
                Service.get<Service_Scripting>().runScript(disconnectedScript);
            }
        }
    }

    public class LinkPoint
    {
        public string id;
        public string otherLinkid;
        public int slotNum;
        private int initialSlot;
        public Turntable parent;

        public LinkPoint(string id, int slot, string other, Turntable parent)
        {
            this.id = id;
            slotNum = slot;
            initialSlot = slot;
            otherLinkid = other;
            this.parent = parent;
        }

        public void incrementSlot( int amount )
        {
            // snapNum counts steps the opposite way, so amount 7 from a 45° snap takes initial
            // slot 2 to (2 + 1) % 8 = 3.
            slotNum = ( initialSlot + ( 8 - amount ) ) % 8;
        }


        public Turntable.LinkPoint GetNextLink()
        {
            // Partners are looked up only among this same turntable's link points.
            foreach (Turntable.LinkPoint p in parent.Linkpoints)
            {
                if (p.id == otherLinkid)
                    return p;
            }
            return null;
        }
    }

    /// <summary>
    /// Indexed by slot_num, so values must be 0–7; positions without a Slot node stay null, and
    /// tracing treats them as a dead end.
    /// </summary>
    public Slot[] Slots = new Slot[8];
    public List<LinkPoint> Linkpoints = new List<LinkPoint>();
	
	public Turntable()
	{
		
	}

    public override void initFromXmlNode( GCXmlNode node )
    {
        // Link points must exist before the random snap in postInit, which shifts them.
        foreach (GCXmlNode n in node.getChildren())
        {
            if (n.name == "LinkPoint")
            {
                Linkpoints.Add(new LinkPoint(n.getAttribute("id"),GCTools.stringToInt(n.getAttribute("slot")),n.getAttribute("other_linkid"), this));
            }
            if (n.name == "Slot")
            {
                int num = GCTools.stringToInt(n.getAttribute("slot_num"));
                Slots[num] = new Slot(n.getAttribute("id"), num, n.getAttribute("other_slotid"), this);
                Slots[num].connectedScript = n.getAttribute("connected_script", String.Empty);
                Slots[num].disconnectedScript = n.getAttribute("disconnected_script", String.Empty);

            }
        }

        base.initFromXmlNode( node );
    }

    public override void SnapToAngle( float angle, bool checkWin )
    {
        // With a 45° snap, angle 90 gives (90 - 360) % 360 = -270, so snapNum is 6 and rotation is
        // -270, the same pose as 90; angle 0 gives snapNum 0.
        int snapNum = (int)Mathf.Abs( Mathf.Round( ( ( angle % 360 - 360 ) % 360 ) / snapAngle ) );
        setRotation( -snapNum * snapAngle );

        foreach( LinkPoint p in Linkpoints )
        {
            p.incrementSlot( snapNum );
        }
        // Win checks go to a TurntableWorkspace parent, not to DialWorkspace.
        if ( parent is TurntableWorkspace )
        {
            if ( checkWin )
            {
                ( (TurntableWorkspace)parent ).CheckWin();
            }
        }
    }
}
