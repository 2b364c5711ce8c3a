/*
 * Loads two kinds of condition data from a GCXmlNode and evaluates them. ConditionalSet collects
 * the text of each "conditional" child, and check() is true only when GCTools.checkConditional
 * accepts every string, so an empty set passes. SwitchCaseSet keeps one list of SwitchCase entries
 * per "switch" child. Its check() walks the switches in order and runs the scripts of the first
 * case whose conditional passes, so at most one case fires per switch.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;

public class ConditionalSet : List<string>
{
    public ConditionalSet()
    {
    }

    public void init( GCXmlNode node ) {
        foreach( GCXmlNode conditionalNode in node.getChildren( "conditional" ) ) 
        {
            Add( conditionalNode.text );
        }
    }

    public bool check()
    {
        foreach (string s in this)
        {
            if (!GCTools.checkConditional(s))
            {
                return false;
            }
        }

        return true;
    }
}

public class SwitchCase
{
    public string conditional;
    public string script;
    public string globalScript;

    public SwitchCase(GCXmlNode node)
    {
        // Missing attributes become empty strings, and check() skips an empty script or
        // globalScript.
        conditional = node.getAttribute("conditional", string.Empty);
        script = node.getAttribute("script", string.Empty);
        globalScript = node.getAttribute("global_script", string.Empty);
    }
}

public class SwitchCaseSet : List<List<SwitchCase>>
{
    public SwitchCaseSet()
    {
    }

    public void init(GCXmlNode node)
    {
        foreach (GCXmlNode switchNode in node.getChildren("switch"))
        {
            List<SwitchCase> switchCases = new List<SwitchCase>();

            foreach (GCXmlNode caseNode in switchNode.getChildren("case"))
            {
                SwitchCase sc = new SwitchCase(caseNode);
                switchCases.Add(sc);
            }

            // Switches with no case children are dropped, so every stored list holds at least one
            // case.
            if (switchCases.Count > 0)
            {
                this.Add(switchCases);
            }
        }
    }

    public void check()
    {
        if (this != null) {
            foreach (List<SwitchCase> switchCases in this)
            {
                foreach (SwitchCase sc in switchCases)
                {
                    if (GCTools.checkConditional(sc.conditional))
                    {
                        if (!string.IsNullOrEmpty(sc.script))
                        {
                            Service.get<Service_Scripting>().runScript(sc.script);
                        }

                        if (!string.IsNullOrEmpty(sc.globalScript))
                        {
                            Service.get<Service_GlobalScripting>().runScript(sc.globalScript);
                        }
                        // Stops at the first matching case, so later cases in the same switch are
                        // not tested even when their conditionals would pass.
                        break;
                    }
                }
            }
        }
    }
}
