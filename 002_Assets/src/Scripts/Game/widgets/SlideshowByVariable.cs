/*
 * Shows the sprite mapped to the current value of one watched variable, and switches it whenever
 * Service_Variables reports a change to that variable.
 */
using UnityEngine;
using System.Collections.Generic;

public class SlideshowByVariable : GhostGameWidget
{
#region Data

	private string								varToWatch;
	
	private Dictionary<int, string>				TextureList = new Dictionary<int, string>();
	
	private Service_Variables					variables = Service.get<Service_Variables>();
	
#endregion
	
	public SlideshowByVariable(){}
	
	public override void initFromXmlNode(GCXmlNode node)
	{
		base.initFromXmlNode(node);
		
		varToWatch = node.getAttribute("var");
		
		foreach (GCXmlNode slide in node.getChildren("slide"))
		{
			// Dictionary.Add throws on a repeated value, so each slide must use a distinct value.
			TextureList.Add(GCTools.stringToInt(slide.getAttribute("value")), GCTools.getSpriteNameFromTextureName(slide.getAttribute("texture")));
		}
		
		variables.varChanged += new Service_Variables.VarUpdateDelegate(variables_varChanged);
	}
	
	public override void postInit()
	{
		base.postInit();
		
		// Applies the variable's value at init, since only later changes arrive through the event.
		goToSlide(variables.get(varToWatch));
	}
	
	private void goToSlide(int slide)
	{
		// A value with no matching slide leaves the current sprite in place.
		if (TextureList.ContainsKey(slide))
		{
			setSprite(TextureList[slide]);
		}
	}
	
	private void OnDestroy()
	{
		variables.varChanged -= variables_varChanged;
	}
	
	private void variables_varChanged(string varname, int value)
	{
		if (varname == varToWatch)
		{
			goToSlide(value);
		}
	}
}
