using UnityEngine;

class Light_Indicator : GhostGameWidget
{

	public enum LightState
	{
		OFF,
		WRONG_PEG,
		RIGHT_PEG,
		CORRECT_PEG
	}

	private LightState currentState;

	// Works as a buffer.
	// Peg sets this, in case the update loop is in mid-render
	public LightState newState;

	private string baseTexture;
	private string	wrongTexture, rightTexture, correctTexture;

	public Light_Indicator() : base() {}

	public override void initFromXmlNode(GCXmlNode node)
	{
		base.initFromXmlNode(node);

		if (!string.IsNullOrEmpty(node.getAttribute("texture")))
		{
			baseTexture = GCTools.getSpriteNameFromTextureName(node.getAttribute("texture"));
		}

		if (!string.IsNullOrEmpty(node.getAttribute("wrong_light_texture")))
		{
			wrongTexture = GCTools.getSpriteNameFromTextureName(node.getAttribute("wrong_light_texture"));
		}

		if (!string.IsNullOrEmpty(node.getAttribute("almost_correct_texture")))
		{
			rightTexture = GCTools.getSpriteNameFromTextureName(node.getAttribute("almost_correct_texture"));
		}

		if (!string.IsNullOrEmpty(node.getAttribute("correct_light_texture")))
		{
			correctTexture = GCTools.getSpriteNameFromTextureName(node.getAttribute("correct_light_texture"));
		}

		// newState also defaults to OFF, so the sprite doesn't change until a check sets a new
		// state.
		currentState = LightState.OFF;
	}

	public override void localUpdate(float deltaTime)
	{
		base.localUpdate(deltaTime);

		// it's either this, or we add an expensive widget post-update loop. I don't think it's THAT bad a setup that it really has to go.
		if (newState != currentState)
		{
			currentState = newState;

			if (currentState == LightState.OFF && !string.IsNullOrEmpty(baseTexture))
			{
				setSprite(baseTexture);
			}
			else if (currentState == LightState.WRONG_PEG && !string.IsNullOrEmpty(wrongTexture))
			{
				setSprite(wrongTexture);
			}
			else if (currentState == LightState.RIGHT_PEG && !string.IsNullOrEmpty(rightTexture))
			{
				setSprite(rightTexture);
			}
			else if (currentState == LightState.CORRECT_PEG && !string.IsNullOrEmpty(correctTexture))
			{
				setSprite(correctTexture);
			}
		}
	}
}
