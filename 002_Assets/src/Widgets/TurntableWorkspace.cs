/*
 * Holds the fixed slots around the turntables and decides the win by tracing a path from each
 * start slot. The trace goes from a slot to its named neighbour, then across a turntable through
 * the link point at that position and its partner, and on until it reaches a finish slot. Each
 * start slot's connected or disconnected script runs on every check, and the win script runs once
 * when all traces succeed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TurntableWorkspace : GhostGameWidget
{
    private string winScript = null;
    private Turntable.Slot firstSlot = null;
    private bool hasWon = false;

    public List<Turntable.Slot> Slots = new List<Turntable.Slot>();

	public TurntableWorkspace()
	{
		
	}

	public override void initFromXmlNode( GCXmlNode node )
    {
        isClickable = true;
		base.initFromXmlNode( node );
        foreach (GCXmlNode n in node.getChildren())
        {
            if (n.name == "Slot")
            {
                int num = GCTools.stringToInt(n.getAttribute("slot_num"));
                Turntable.Slot slot = new Turntable.Slot(n.getAttribute("id"), num, n.getAttribute("other_slotid"), this);
                slot.connectedScript = n.getAttribute("connected_script", String.Empty);
                slot.disconnectedScript = n.getAttribute("disconnected_script", String.Empty);
                slot.finish = GCTools.stringToBool(n.getAttribute("finish", "false"));
                slot.start = GCTools.stringToBool(n.getAttribute("start", "false"));
                slot.finalSlotid = n.getAttribute("final_slotid", String.Empty);
                Slots.Add(slot);
               
            }
        }
        winScript = node.getAttribute("win_script", String.Empty);
    }

    public void CheckWin()
    {
        bool flag = true;
        foreach (Turntable.Slot s in Slots)
        {
            if (s.start)
            {
                // Stored in a field so every level of DoTrace compares finish slots against this
                // start's finalSlotid.
                firstSlot = s;
                if (DoTrace(s))
                    s.Connected();
                else
                {
                    s.Disconnected();
                    flag = false;
                }
            }

        }

        // With no start slots, flag stays true and the puzzle counts as won; hasWon keeps the win
        // script from running twice.
        if (flag && !hasWon)
        {
            hasWon = true;
            if (!String.IsNullOrEmpty(winScript))
                Service.get<Service_Scripting>().runScript(winScript);
        }
    }

    private bool DoTrace(Turntable.Slot start)
    {
        Turntable.Slot next;
        Turntable.LinkPoint link = null;
        if (start.finish)
        {
            // A finish slot counts only if it is the one named by the start being traced.
            return firstSlot.finalSlotid == start.id;
        }

        next = start.GetNextSlot();
        if (next == null)
            return false;
        if (next.start)
            return false;
        if (next.finish)
            return firstSlot.finalSlotid == next.id;

        // The link point now sitting at the entered slot's position leads to its partner, and the
        // partner's current position picks the exit slot on the same turntable; a missing link or
        // an empty exit slot fails the trace.
        foreach (Turntable.LinkPoint l in ((Turntable)next.Parent).Linkpoints)
        {
            if (l.slotNum == next.slotNum)
            {
                link = l.GetNextLink();
                break;
            }
        }
        return link == null || link.parent.Slots[link.slotNum] == null ? false : DoTrace(link.parent.Slots[link.slotNum]);
    }

    public void skipPuzzle()
    {
        if (!hasWon)
        {
            foreach (Widget widget in getChildren())
            {
                if (widget is Turntable)
                {
                    ((Turntable)widget).SnapToAngle(((Turntable)widget).winningAngle, true);
                }
            }
        }
    }
}
