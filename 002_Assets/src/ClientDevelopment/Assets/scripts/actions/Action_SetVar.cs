using UnityEngine;
using System.Collections.Generic;

public class Action_SetVar : GCAction
{
    private int value;
    	
	// Set to list here; one node to set many variables
	private List<string> vars = new List<string>();
	private const string COMMA = ",";
    
    private Service_Variables variables = Service.get<Service_Variables>();

    public override void activate()
    {
		foreach(string var in vars){
			variables.set(var, value);
        
		}
    }

    public override void initialize(Scene scene, GCXmlNode node)
    {
        base.initialize(scene, node);
		
		// CSV grammar to set many from one node
		if(node.getAttribute("var").Contains(COMMA)){
			// "a,b,c" becomes three variables that all get the same value. Without a comma, the
			// whole string is one name.
			vars = GCTools.csvToStringList( node.getAttribute("var") );
		} else {
        	vars.Add(node.getAttribute("var"));
		}
        value = GCTools.stringToInt(node.getAttribute("value"));
    }
}
