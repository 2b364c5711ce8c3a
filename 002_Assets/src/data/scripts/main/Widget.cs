using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// A simple widget class, equivalent to a widget element in the foc file
/// </summary>
public class Widget : MonoBehaviour
{
	public Widget() {}

	public string id;
	public bool ignoreMouseWhenInvisible = true;

	public int stopCounter;
	public bool isClickable;
	public Texture2D Clickmap;
	public float clickRadius;
	public bool debugClickbox = false;
	
	//widget hint data- x and y in percent
	public Point2D hintLocation = new Point2D(0, 0);

	public Point2D InitialLocation;
	public Point2D InitialSize;
	public float InitialAlpha;
	public float InitialRotation;
	private Point2D _location = new Point2D();
	public Point2D alignmentAdjustment = new Point2D();

	protected const float DEPTH_MODIFIER = 0.5f;

	protected string cursorID = String.Empty;
	protected string tooltip = String.Empty;

	protected List<Widget> children = new List<Widget>();
	protected bool useVCam = true;

	protected Scene scene;
	protected Point2D sizeOriginal = new Point2D();
	protected string shaderID = String.Empty;

	protected Point2D mainUVOffset = new Point2D();

	protected Dictionary<string, object> defaultProperties = new Dictionary<string, object>();

	//uniform 3D mesh data
	protected Mesh mesh;
	protected MeshFilter filter;
	protected Collider meshCollider;
	protected Material material;

	public string TextureID = String.Empty;

	public string spriteID = String.Empty;
	public string atlasID = String.Empty;


	protected Widget parent;
	protected Widget focusedWidget;

	//audio data, used for clips in the map movie wheel widget
	protected bool autoplay;
	protected AudioClip audioClip;

	//NGUI data
	public UIAtlas spriteAtlas;
	public UIWidget graphic;
	public bool hasSprite = false, hasTexture = false;
	public UICamera myCamera;

	//unity UI element placement data
	private float _depth;
	private int _layer;
	private Point2D _size = new Point2D(0, 0);
	private Alignment _alignment;
	public bool _visible = true;
	private bool activeEnabled = true;
	protected float _alpha = 1f;
	
	protected float Rotation
	{
		// The sign is inverted relative to Unity's z euler angle; the setter keeps the current x
		// and y angles.
		get { return -transform.localRotation.eulerAngles.z; }
		set { transform.localRotation = Quaternion.Euler(transform.localRotation.eulerAngles.x, transform.localRotation.eulerAngles.y, -value); }
	}

	//public getter and setter properties
	public Point2D location 
	{ 
		get { return _location; }
		set { _location = value; recalcPosition(); }
	}
	
	public float depth
	{
		get { return _depth; }
		set
		{
			// Skipping unchanged values avoids a reposition and a re-sort of the children.
			if (value != _depth)
			{
				_depth = value;

				recalcPosition();
				
				// The children list order decides which child sees mouse events first, so it is
				// re-sorted whenever depth changes.
				children.Sort(new WidgetDepthSorter());
			}
		}
	}

	public int layer
	{
		get { return _layer; }
		set
		{
			_layer = value;
			recalcLayer();
		}
	}

	public Point2D size
	{
		get { return _size; }
		set { _size = value; recalcSize(); }
	}

	public Alignment alignment
	{
		get { return _alignment; }
		set { _alignment = value; recalcSize(); }
	}

	public bool visible
	{
		get { return _visible; }
		set
		{
			_visible = value;
			// The effective visibility is this flag ANDed with every ancestor's, pushed down to
			// the graphics below.
			processVisibilityTree(getVisibilityChainResult());
			if (graphic != null)
				graphic.Update();
		}
	}

	public bool ActiveEnabled
	{
		get { return activeEnabled; }
		set { activeEnabled = value; }
	}

	public float alpha
	{
		get { return _alpha; }
		set { setAlpha(value); }
	}

	//initX, initaliazed the widget in code, did not come from the xml so it needs parent reference
	public virtual void init(Widget parent)
	{
		this.parent = parent;

		//center object or children widgets should appear where parent is
		transform.parent = parent.transform;
		transform.localScale = Vector3.one;
		
		if (parent != null)
		{
			//if this is a scene, it sets a scene variable, if it is a ghost, we use the accessor function to get the scene
			if (parent is Scene)
			{
				scene = (Scene)parent;
			}
			else if (parent is GhostGameWidget)
			{
				scene = ((GhostGameWidget)parent).getScene();
			}
		}
	}

	public virtual void initFromXmlNode(GCXmlNode node)
	{
		id = node.getAttribute("id");
		// The GameObject carries the XML id as its name.
		name = id;

		location = new Point2D(node.getAttribute("location"));
		InitialLocation = location.copy();
		size = new Point2D(node.getAttribute("size"));
		InitialSize = size.copy();

		cursorID = node.getAttribute("cursor");
		tooltip = node.getAttribute("tooltip");
		//gp9 allow mouse processing of widgets that extend beyond isClickable group
		if (!isClickable)
			isClickable = GCTools.stringToBool(node.getAttribute("isClickable"), false);
		
		// initAtlas must run first: initGraphic reads spriteAtlas to decide between a sprite and a
		// texture.
		initAtlas(node);
		initGraphic(node);

		// Only fills a clickmap that initAtlas did not set. Without a "clickmap" attribute the
		// name is derived, e.g. texture "hud/btn" gives "hud/btn_clickmap".
		if (graphic != null && Clickmap == null)
		{
			string clickmapString = node.getAttribute("clickmap");
			if (string.IsNullOrEmpty(clickmapString))
				clickmapString = TextureID + "_clickmap";
			Clickmap = TextureManager.loadTexture(clickmapString);
		}
		//create the 3D slot in the scene with depth data, allow for depth to be integer default to 0
		depth = GCTools.stringToFloat(node.getAttribute("depth"));
		
		//set the object layer
		if (!String.IsNullOrEmpty(node.getAttribute("layer")))
		{
			//note unknown layer values default to zero
			if (LayerMask.NameToLayer(node.getAttribute("layer")) > 0)
				layer = LayerMask.NameToLayer(node.getAttribute("layer"));
			else
				layer = GCTools.stringToInt(node.getAttribute("layer"));
		}
		
		//initialize behaviour data
		autoplay = GCTools.stringToBool(node.getAttribute("autoplay"), false);
		// Set after the graphic exists so processVisibilityTree can enable or disable it.
		visible = GCTools.stringToBool(node.getAttribute("visible"), true);

		if (node.hasAttribute("clickradius"))
		{
			// With a click radius the box collider shrinks to unit size and hit testing moves to a
			// trigger sphere. The fallback text is the larger size axis, e.g. size 40x60 gives
			// "60".
			if (collider is BoxCollider)
			{
				BoxCollider boxCol = collider as BoxCollider;
				boxCol.size = new Vector3(1, 1, 1);				
			}

			SphereCollider circleCollider = gameObject.AddComponent<SphereCollider>();
			circleCollider.isTrigger = true;
			circleCollider.radius = GCTools.stringToFloat(node.getAttribute("clickradius", Mathf.Max(size.x, size.y).ToString()));
		}

		// Children are built after this widget's atlas, graphic and size, because initAtlas in
		// each child reads the parent's atlas and clickmap.
		instantiateChildren(node);
		
		// Captured after children are created.
		sizeOriginal = size.copy();

		setRotation(GCTools.stringToFloat(node.getAttribute("rotation")));
		InitialRotation = getRotation();
		hintLocation = GCTools.csvToPoint(node.getAttribute("hint_location", "0,0"));
	}

	public virtual void initAtlas(GCXmlNode node)
	{
		//get the atlas id
		atlasID = node.getAttribute("atlas");
		string clickmapString = node.getAttribute("clickmap");

		// Precedence: an atlas id differing from both parent and scene is loaded from the bundle;
		// one matching the parent or scene shares theirs. Without an id the parent's atlas is
		// used, else the scene's. parent and scene must both be set by init before this runs.
		if (!String.IsNullOrEmpty(atlasID))		
		{
			//if sprite atlas is not the same as parents...
			if (atlasID != parent.atlasID)
			{
				// check the scene atlas id, the map furniture often uses the map hud atlas
				if (atlasID != scene.atlasID)
				{
					//load a new atlas prefab from the bundle at the given path
					GameObject atlasPrefab = myBundleManager.loadPrefabFromAssetBundle(atlasID);
					// A loaded atlas takes its clickmap from "<atlasID>_clickmap" unless the node
					// names one explicitly.
					spriteAtlas = atlasPrefab.GetComponent<UIAtlas>();

					//Deprecated the explicit clickmap now (but still work it). Clickmap texture names
					//now have to mirror the atlas name. We load it here.
					if (String.IsNullOrEmpty(clickmapString))
						clickmapString = atlasID + "_clickmap";

					Clickmap = myBundleManager.loadTextureFromAssetBundle(clickmapString);
				}
				else
				{
					spriteAtlas = scene.spriteAtlas;
					Clickmap = scene.Clickmap;
				}
			}
			else
			{
				spriteAtlas = parent.spriteAtlas;
				Clickmap = parent.Clickmap;
			}
		}
		else
		{
			// No atlasID, attempt to use the widget parent atlas first
			if (parent.spriteAtlas != null)
			{
				spriteAtlas = parent.spriteAtlas;
				Clickmap = parent.Clickmap;
			}
			else
			{
                spriteAtlas = scene.spriteAtlas;
				Clickmap = scene.Clickmap;
			}
		}
	}

	public virtual void initGraphic(GCXmlNode node)
	{
		TextureID = node.getAttribute("texture");
		// LastIndexOf returns -1 when there is no '/', so the whole id is kept; "hud/btn_ok" gives
		// "btn_ok".
		spriteID = TextureID.Substring(TextureID.LastIndexOf("/") + 1);

		// An id not found as a sprite in the atlas is treated as a texture under "data/images/".
		if (spriteAtlas != null && !String.IsNullOrEmpty(spriteID))
		{
			// Try loading a sprite from the atlas, we don't know if the given ID is a sprite or a texture
			if (spriteAtlas.GetSprite(spriteID) != null)
			{
				UISprite sprite = NGUITools.AddSprite(gameObject, spriteAtlas, spriteID);

				//check if sliced is turned on
				bool isSliced = GCTools.stringToBool(node.getAttribute("sliced", "false"));
				
				//type has to be simple, because it is the only way to dynamically resize square sprites- simple is fastest
				if (isSliced)
					sprite.type = UISprite.Type.Sliced;
				else
					sprite.type = UISprite.Type.Simple;
				
				//set the graphic
				graphic = sprite;
				sprite.spriteName = spriteID;
				hasSprite = true;
			}
			else
			{
				// Add a new texture, fallback for external tiled textures
				addTexture("data/images/" + TextureID, "Unlit/Transparent Colored");
			}
		}
		else
		{
			// For everything else, add a new texture we lack an atlas source
			addTexture("data/images/" + TextureID, "Unlit/Transparent Colored");
		}

		//The base width and height of the sprite is interpreted as its pixel size.
		if (graphic != null)
		{
			alignmentAdjustment = new Point2D(node.getAttribute("alignment_adjustment"));
			alignment = GCTools.stringToAlignment(node.getAttribute("align"), Alignment.TOPLEFT);							
			// A graphic whose sprite or texture failed to load is kept but made fully transparent.
			if (hasSprite || hasTexture)
				setAlpha(GCTools.stringToFloat(node.getAttribute("alpha", "1")));
			else
				setAlpha(0f);
		}
	}

	//initializes the NGUI graphic as a texture (for backdrops, buttons, etc)
	private void addTexture(string texID, string shader)
	{
		// The UITexture is added even when loading fails; hasTexture stays false in that case.
		UITexture texture = NGUITools.AddWidget<UITexture>(gameObject);
		graphic = texture;

		Texture2D loadedtexture = TextureManager.loadTexture(texID);
		if (loadedtexture != null)
		{
			graphic.mainTexture = loadedtexture;
			texture.shader = Shader.Find(shader);
			hasTexture = true;
		}
	}

	//fills the dictionary with widgets various properties so we can restore to them later
	public void SetDefaultProperties()
	{
		Type type = GetType();
		List<string> properties = getSaveDataProperties();
		
		defaultProperties.Clear();
		
		//rips through the properties list and adds them to the dictionary
		foreach(string property in properties)
		{
			// Lookup order is public property, then public field, then getProperty. Dictionary.Add
			// throws if the list names the same key twice.
			PropertyInfo propInfo = type.GetProperty(property);
			if (propInfo != null)
			{
				defaultProperties.Add(property, propInfo.GetValue(this, null));
				continue;
			}
			
			FieldInfo fieldInfo = type.GetField(property);
			if (fieldInfo != null)
			{
				defaultProperties.Add(property, fieldInfo.GetValue(this));
				continue;
			}

			// getProperty covers virtual keys such as "locationx"; a null result counts as not
			// available.
			object value = getProperty(property);
			if (value != null)
			{
				defaultProperties.Add(property, value);
				continue;
			}

			Debug.LogWarning("property '" + property + "' is not accessable on widget '" + id + "'.");

		}
		
		// Defaults are captured for the whole subtree, which hasStateChanged compares against
		// later.
		foreach (Widget child in getChildren())
		{
			child.SetDefaultProperties();
		}
	}

	//called after the scene has loaded, operates on objects that require a completed scene
	public virtual void postInit()
	{		
		// Children finish first, so the subtree is initialised before this widget's own autoplay
		// or rewind.
		foreach (Widget child in children)
			child.postInit();

		if (autoplay)
			play();
		else
			rewind();
	}

	public Scene getScene()
	{
		return scene;
	}

	/// <summary>
	/// Finds the UICamera among the ancestors once, when the component is created.
	/// </summary>
	private void Awake()
	{
		//Awake function is called every time this script is instantiated
		//I use Awake to get a reference to the global Ngui camera because that reference never changes during runtime
		myCamera = NGUITools.FindInParents<UICamera>(gameObject);
	}

	public virtual void setRotation(float rotation)
	{
		setRotation(rotation, true);
	}

	public void setRotation(float rotation, bool lockPositive)
	{
		// Values of 360 and above wrap, e.g. 450 becomes 90.
		if (rotation >= 360)
			rotation %= 360;

		// A single shift of 360, so -90 becomes 270 but -450 becomes -90.
		if (lockPositive && rotation < 0)
			rotation = 360 + rotation;

		Rotation = rotation;
	}

	public float getRotation()
	{
		return Rotation;
	}

	public Point2D rotatePoint(Point2D point, Point2D origin, double deg)
	{
		// Rotation is counterclockwise in x-right, y-up terms; rotating (1,0) about (0,0) by 90
		// gives (0,1).
		deg *= Constants.DEG_TO_RAD;
		
		Point2D newPoint = new Point2D();
		newPoint.x=origin.x + (float)Math.Cos(deg) * (point.x - origin.x) - (float)Math.Sin(deg) * (point.y - origin.y);
		newPoint.y=origin.y + (float)Math.Sin(deg) * (point.x - origin.x) + (float)Math.Cos(deg) * (point.y - origin.y);

		return newPoint;
	}

	public Point2D getAbsoluteLocation()
	{
		//return field value if widget is in a ghostwidget (does not use recursion)
		return new Point2D(location.x, location.y);
	}

	public Point2D getAbsoluteScreenLocation()
	{
		Point2D returnPoint = new Point2D();

		Vector3 screenPoint = Game.current.gameCamera.cachedCamera.WorldToScreenPoint(transform.position);
		returnPoint.x = screenPoint.x;
		returnPoint.y = screenPoint.y;

		return returnPoint;
	}

	protected virtual void recalcPosition()
	{
		// Widget coordinates grow downward and Unity's grow upward, hence the Y flip.
		Point2D temp = getAbsoluteLocation().flipY();
		
		// Higher widget depth gives lower NGUI depth; the fractional part is truncated, so depth
		// 2.7 gives 998.
		if (graphic != null)
			graphic.depth = 1000 - (int)depth;
		
		transform.localPosition = new Vector3(temp.x, temp.y, depth);
	}

	/// <summary>
	/// Recalculates the layer.  Checks for invalid layer values and defaults them
	/// </summary>
	protected virtual void recalcLayer()
	{
		// Unity layers run 0 to 31; anything outside that range, and 0 itself, puts the object on
		// layer 0.
		if (layer > 0 && layer < 32)
			gameObject.layer = layer;
		else
			gameObject.layer = 0;
	}

	//recalculate the size and position the actual 3D mesh based on the alignment
	private void recalcSize()
	{
		// Does nothing until a graphic exists. The alignment picks the NGUI pivot, and the
		// collider follows the new size while keeping its z extent.
		if (graphic != null)
		{
			/*
			 * What we do with Pivot:
			 * the size and location properties of Widgets in the XML are all center based locations
			 * (because this is how they are used in code) In NGUI I am using pivot points, for now
			 * the pivot should always be center. This means that NGUI should just treat them like
			 * they are "created by hand" Widgets versus "born from prefab" widgets. Something
			 * to say this might go wrong, but for now it should just be an easier way to handle
			 * changing size and things of that nature when all about equal.
			 */
			switch (alignment)
			{
				case Alignment.TOPLEFT:
					graphic.pivot = UIWidget.Pivot.TopLeft;
					break;
				case Alignment.TOP:
					graphic.pivot = UIWidget.Pivot.Top;
					break;
				case Alignment.TOPRIGHT:
					graphic.pivot = UIWidget.Pivot.TopRight;
					break;
				case Alignment.RIGHT:
					graphic.pivot = UIWidget.Pivot.Right;
					break;
				case Alignment.BOTTOM:
					graphic.pivot = UIWidget.Pivot.Bottom;
					break;
				case Alignment.LEFT:
					graphic.pivot = UIWidget.Pivot.Left;
					break;
				default:
					graphic.pivot = UIWidget.Pivot.Center;
					break;
			}


			// GP9 1.172 modification to address instances when artist has created a sliced sprite.
			// We adjust the sprite size using NGUIs scaling function, and the target dims are always
			// full scale. So if the AE5 original XML has half scale, then we need to double the
			// target dimensions here. One caveat is that the alignment offset calculations are
			// different for sliced sprites, so those are automatically selected as well.
			if (graphic is UISprite)
			{
				// This function scales appropriately for sliced sprites.
				GCTools.ScaleSprite(graphic as UISprite, new Vector3(size.x, size.y, 1f), true); 
			}
			else
			{ 
                graphic.transform.localScale = new Vector3(size.x, size.y, 1f);
			}

			BoxCollider boxCollider = GetComponent<BoxCollider>();
			if (boxCollider != null)
			{
				boxCollider.size = new Vector3(size.x, size.y, boxCollider.size.z);
			}

			//just set things from the top down right now, may have to accommodate other options later
			graphic.transform.localPosition = new Vector3(alignmentAdjustment.x, -alignmentAdjustment.y);
		}
	}

	/// <summary>
	/// Gets the mouse area.
	/// </summary>
	/// <returns>a rect of the world space bounding box, used for mouse hit detection</returns>
	public virtual Rect getMouseArea()
	{
		// Without a graphic the rect is all zeros. The y axis is negated so the rect is in the
		// same y-down space as mouse locations.
		Rect rect = new Rect();
		if (graphic != null)
		{
			//GP9 NGUI replacement, use relative widget bounds because this gives us the value of the widget
			//bounds without any centering weirdness from the parent. G
			Bounds b = NGUIMath.CalculateRelativeWidgetBounds(transform);
			rect.xMin = b.min.x;
			rect.xMax = b.max.x;
			rect.yMin = -b.max.y;
			rect.yMax = -b.min.y; 
		}

		return rect;
	}

	/// <summary>
	/// Instantiates the children.
	/// </summary>
	/// <param name="node">Node.</param>
	protected void instantiateChildren(GCXmlNode node)
	{
		// Each child is added before its XML depth is read, so the list is sorted again once all
		// kinds are in.
		processWidgetChildren(node);
		processActivatorChildren(node);
		processTargetChildren(node);

		children.Sort(new WidgetDepthSorter());
	}

	/// <summary>
	/// Processes a node and finds target children
	/// </summary>
	/// <param name="node">Node.</param>
	private void processTargetChildren(GCXmlNode node)
	{		
		//Named target nodes
		foreach (GCXmlNode targetNode in node.getChildren("target"))
		{
			if (targetNode != null)
			{
				// A type "Door" resolves to class "Target_Door"; an empty type resolves to
				// "Target". Type.GetType looks the name up at run time.
				String targetType = targetNode.getAttribute("type");
				if (targetType == String.Empty)
					targetType = "Target";
				
				else
					targetType = "Target_" + targetType;

				GameObject newTarget = new GameObject(targetNode.getAttribute("id"));
				Target newTargetComponent = (Target)newTarget.AddComponent(Type.GetType(targetType));
				newTargetComponent.init(this);
				newTargetComponent.initFromXmlNode(targetNode);
				children.Add(newTargetComponent);
			}
		}

		foreach (GCXmlNode workzoneNode in node.getChildren("workzone"))
		{
			if (workzoneNode != null)
			{
				GameObject newWorkzone = new GameObject(workzoneNode.getAttribute("id"));
				Workzone newWorkzoneComponent = (Workzone)newWorkzone.AddComponent("Workzone");
				newWorkzoneComponent.init(this);
				newWorkzoneComponent.initFromXmlNode(workzoneNode);
				children.Add(newWorkzoneComponent);
			}
		}
	}

	/// <summary>
	/// Processes a node looking for activator children
	/// </summary>
	/// <param name="node">Node.</param>
	private void processActivatorChildren(GCXmlNode node)
	{
		//Named activator nodes
		foreach (GCXmlNode activatorNode in node.getChildren("activator"))
		{
			// Type.GetType returns null for an unknown type name, and AddComponent then throws
			// ArgumentNullException. The node is logged and skipped.
			Activator instantiatedActivator = null;
			try
			{
				GameObject activatorChild = new GameObject(activatorNode.getAttribute("id"));
				instantiatedActivator = (Activator)activatorChild.AddComponent(Type.GetType("Activator_" + activatorNode.getAttribute("type")));
			}
			catch (ArgumentNullException)
			{
				Debug.LogError("Couldn't find an activator of type '" + activatorNode.getAttribute("type") + "'");
			}

			if (instantiatedActivator == null)
				continue;

			instantiatedActivator.init(this);
			instantiatedActivator.initFromXmlNode(activatorNode);

			children.Add(instantiatedActivator);
		}
	}

	/// <summary>
	/// Processes a node looking for widget children
	/// </summary>
	/// <param name="node"></param>
	private void processWidgetChildren(GCXmlNode node)
	{
		//Named widget nodes
		foreach (GCXmlNode widgetNode in node.getChildren("widget"))
		{
			// A failed creation is logged and the remaining siblings are still processed.
			GhostGameWidget instantiatedGGW = GhostGameWidget.createDynamicWidget(widgetNode.getAttribute("type"));
			if (instantiatedGGW == null)
			{
				Debug.LogError("GameObject for GhostGameWidget '" + widgetNode.getAttribute("id") + "' failed to create!");
			}
			else
			{
				instantiatedGGW.gameObject.name = widgetNode.getAttribute("id");

				instantiatedGGW.init(this);
				// Attached before initFromXmlNode so the child is already in this widget's
				// children list while it reads its own XML.
				addChild(instantiatedGGW);
				instantiatedGGW.initFromXmlNode(widgetNode);
			}
		}
	}


	/// <summary>
	/// Adds a child to the list and sorts it by depth
	/// </summary>
	/// <param name="widget">Widget.</param>
	public void addChild(Widget widget)
	{
		// Re-parents both the widget tree and the transform, keeping the two hierarchies in step.
		widget.parent = this;
		widget.transform.parent = this.transform;
		children.Add(widget);
		children.Sort(new WidgetDepthSorter());
	}

	/// <summary>
	/// Gets a child.
	/// </summary>
	/// <returns>The child.</returns>
	/// <param name="id">Identifier.</param>
	public Widget getChild(String id)
	{
		return getWidgetByPath(id);
	}

	/// <summary>
	/// Removes a spacific child.
	/// </summary>
	/// <returns>true</returns>
	/// <c>false</c>
	/// <param name="child">Child.</param>
	public bool removeChild(Widget child)
	{
		// Only a widget that was actually in the list is detached; anything else returns false
		// untouched.
		if (children.Remove(child))
		{
			child.parent = null;
			child.transform.parent = null;
			children.Sort(new WidgetDepthSorter());
			return true;
		}
		return false;
	}
	
	public List<Widget> getChildren()
	{
		return children;
	}
	
	public bool getVisibilityChainResult()
	{
		// False as soon as this widget or any ancestor is hidden.
		if (!visible)
			return false;

		//else return the parent's visibility
		return this.parent != null ? parent.getVisibilityChainResult() : true;
	}

	/// <summary>
	/// Processes the visibility tree.
	/// </summary>
	/// <param name="startingValue">Starting value.</param>
	public void processVisibilityTree(bool startingValue)
	{
		// Children of a widget without a graphic are not visited.
		if (this.graphic != null)
		{
			graphic.enabled = startingValue && visible;
			foreach (Widget child in children)
				child.processVisibilityTree(graphic.enabled);
		}
	}

	public void setAlpha(float value)
	{
		_alpha = value;
		if (this.graphic != null)
		{
			graphic.alpha = value;
		}
	}

	public Point2D getLocalMouseLocation(Point2D mouseLoc)
	{		
		//make mouse loc relative to parent (maintains depth)
		Vector3 localMouseLoc = new Vector3(mouseLoc.x, -mouseLoc.y);
		// Requires a parent transform. Mouse points are y-down, so Y is negated going into
		// transform space and again coming back.
		localMouseLoc = this.transform.parent.TransformPoint(localMouseLoc);
		//make mouse loc relative to child
		localMouseLoc = this.transform.InverseTransformPoint(localMouseLoc);
		
		return new Point2D(localMouseLoc.x, -localMouseLoc.y);
	}

	public virtual String getMouseCursor(Point2D mouseLocation)
	{
		// A disabled widget or a paused game shows no cursor for the whole subtree.
		if (!ActiveEnabled || Game.current.gameIsPaused)
			return String.Empty;
		
		String widgetCursor = String.Empty;
		
		Point2D localMouseLoc = getLocalMouseLocation(mouseLocation);
		
		// The first child in list order that returns a non-empty cursor wins; this widget's own
		// cursor applies only if none does.
		if (children.Count > 0)
		{
			foreach (Widget child in children)
			{
				if (child.isPointWithinBounds(localMouseLoc))
				{
					widgetCursor = child.getMouseCursor(localMouseLoc);
					if (!String.IsNullOrEmpty(widgetCursor))
						return widgetCursor;
					else
						continue;
				}
			}
		}
		if (isPointWithinBounds(mouseLocation))
		{
			return cursorID;
		}
		
		return String.Empty;
	}

	public virtual String getToolTip(Point2D mouseLocation)
	{
		if (!ActiveEnabled || Game.current.gameIsPaused)
			return String.Empty;
		
		String widgetTip = String.Empty;		

		// Children are asked first; only when none gives text is this widget's own tooltip used,
		// passed through Localization.
		foreach (Widget child in children)
		{
			widgetTip = child.getToolTip(getLocalMouseLocation(mouseLocation));
			if (!String.IsNullOrEmpty(widgetTip))
				return widgetTip;
		}
		if (!String.IsNullOrEmpty(tooltip))
		{
			if (isPointWithinBounds(mouseLocation))
			{
				return Localization.Localize(tooltip);
			}
		}
		
		return String.Empty;
	}

	public virtual void localUpdate(float deltaTime)
	{
		updateChildren(deltaTime);
	}

	public virtual void updateChildren(float deltaTime)
	{
		if (children.Count > 0)
		{
			foreach (Widget child in children)
			{
				child.localUpdate(deltaTime);
			}
		}
	}

	public virtual void mouseUp(Point2D mouseLoc)
	{
		foreach (Widget child in children)
		{
			child.mouseUp(getLocalMouseLocation(mouseLoc));
		}
	}

	public virtual void mouseDrag(Vector2 delta)
	{
		foreach (Widget child in children)
		{
			child.mouseDrag(delta);
		}
	}

	public virtual bool mouseDown(Point2D mouseLoc)
	{
		// With children, the result comes only from clickable children hit in list order, and this
		// widget's own bounds are not tested. Without children, the result is this widget's own
		// hit test.
		if (!activeEnabled)
			return false;

		//if the widget is not invisible and doesn't ignore mouse invisbility only process the mouseDown event
		if (visible || !ignoreMouseWhenInvisible)
		{
			//pass the mouse down to children
			if (children.Count > 0)
			{
				bool returnValue = false;

				//each returns false by default, 
				foreach (Widget child in children)
				{
					//children must be clickable to trigger mouse down. Mouse location must be within child bounds
					if (child.isClickable && child.isPointWithinBounds(getLocalMouseLocation(mouseLoc)))
					{
						//give it local mouse location so children of the child may check their hitbox
						returnValue = child.mouseDown(getLocalMouseLocation(mouseLoc));

						//if the child returns true, the mouse action was processed
						if (returnValue)
						{
							return true;
						}
					}
				}

			}
			else
			{
				//no children, just check the mouse again the current widget, return whatever the result is
				return isPointWithinBounds(mouseLoc);
			}
		}
		
		
		return false;
	}

	/// <summary>
	/// Mouses the hover.
	/// </summary>
	/// <returns>The hover.</returns>
	/// <param name="isOver">If set to <c>true</c> is over.</param>
	public virtual bool mouseHover(bool isOver)
	{
		//by default no action should be taken on hover, override in child classes (like buttons)
		return false;
	}

	public void setFocusWidget(Widget focus)
	{
		focusedWidget = focus;
	}

	public virtual void mouseMove(Point2D mouseLocation)
	{
		//make mouse loc relative to widget
		Point2D localMouseLoc = getLocalMouseLocation(mouseLocation);
		// The focused widget keeps focus after the mouse leaves it as long as mouseHover(false)
		// returns true.
		if (focusedWidget != null)
		{
			if (!focusedWidget.isPointWithinBounds(localMouseLoc))
			{
				if (!focusedWidget.mouseHover(false))
				{
					focusedWidget = null;
				}
			}
		}

		foreach (Widget child in children)
		{
			//pass along local mouselocation to children
			child.mouseMove(localMouseLoc);
			// New focus goes only to the first child in list order whose mouseHover(true) returns
			// true, and only while nothing is focused.
			if (focusedWidget == null && child.isPointWithinBounds(localMouseLoc))
			{
				if (child.mouseHover(true))
				{
					focusedWidget = child;
				}
			}
		}
	}

	public virtual bool isPointWithinBounds(Point2D mouseLoc)
	{
		Point2D localMouseLoc = getLocalMouseLocation(mouseLoc);
		if (localMouseLoc.isWithinRect(getMouseArea()))
			return true;

		return false;
	}

	public virtual bool isPointWithinMap(Point2D mouseLoc)
	{
		if (this.graphic != null)
		{
			if (hasTexture || hasSprite)
			{
				// Moves the point so it is measured from the graphic's left and top edges.
				Bounds scBounds = NGUIMath.CalculateRelativeWidgetBounds(transform);
				mouseLoc.x -= scBounds.min.x;
				mouseLoc.y += scBounds.max.y;				
			
				// JUst like NGUI does when it does hit detection we have to do this calculation with stuff relative to the uiSprite
				if (graphic is UISprite)
				{
					// A sprite occupies only part of the atlas texture, so the sprite's outer
					// offset is added; a sprite missing from the atlas never hits.
					UIAtlas.Sprite sprite = spriteAtlas.GetSprite(spriteID);
					if (sprite != null)
					{
						mouseLoc.x += sprite.outer.xMin;
						mouseLoc.y += sprite.outer.yMin;
					}
					else
					{
						return false;
					}
				}

				// The pixel is mapped to 0..1 of the texture, e.g. x 64 on a 256-wide texture
				// gives 0.25.
				float percentX = mouseLoc.x / (graphic.mainTexture.width);
				// Inverted because GetPixelBilinear has v = 0 at the bottom row. Unity allows
				// pixel reads only from textures marked readable.
				float percentY = 1f - (mouseLoc.y / (graphic.mainTexture.height));
				
				//size of a pixel is 1/512 of the screen width, so .001 is too low
				//but we use clickmap for scene_ui_map_wheel so .05 provides a buffer around specialized area (just above black)
				if (Clickmap != null)
					return Clickmap.GetPixelBilinear(percentX, percentY).grayscale > 0.05;
				else
				{
					// Without a clickmap the graphic's own alpha decides, with the same 0.05
					// threshold.
					Color color = ((Texture2D)graphic.mainTexture).GetPixelBilinear(percentX, percentY);
					return color.a > 0.05;
				}
			}
		}

		return false;
	}

	public virtual bool isClickWithinRadius(Point2D mouseLoc)
	{
		Rect mouseArea = getMouseArea();
		Point2D widgetCenter = new Point2D(mouseArea.xMax - mouseArea.width / 2, mouseArea.yMax - mouseArea.height /2);
		
		// The radius test includes points exactly on the circle.
		if (widgetCenter.getDistanceTo(mouseLoc) <= clickRadius)
			return true;
		
		return false;
	}

	/// <summary>
	/// Raises the post render event.
	/// </summary>
	public void OnPostRender()
	{
		if (Constants.DEBUG_MODE && this.enabled)
		{
			DrawDebugRectangle();
		}
	}

	/// <summary>
	/// Draws a debug rect on OnPostRender, clipping is not an option so we pass in absolute screen location
	/// </summary>
	public virtual void DrawDebugRectangle()
	{
		if (debugClickbox && this.enabled)
		{
			Point2D screenLocation = getAbsoluteScreenLocation();
			// The screen location is the centre only for centre alignment, so it is shifted to the
			// top-left corner.
			if (alignment == Alignment.CENTER)
			{
				screenLocation.x -= size.x / 2;
				screenLocation.y -= size.y / 2;
			}

			Vector3 point1 = new Vector3(screenLocation.x, screenLocation.y, 0);
			Vector3 point2 = new Vector3(screenLocation.x + size.x, screenLocation.y, 0);
			// The material is created and destroyed on every draw.
			Material renderMat = new Material(Shader.Find("Diffuse"));

			GCTools.renderLine(renderMat, point1, point2, 2, Color.red);
			point1 = point2;

			point2.y = screenLocation.y + size.y;
			GCTools.renderLine(renderMat, point1, point2, 2, Color.red);
			point1 = point2;

			point2.x = screenLocation.x;
			GCTools.renderLine(renderMat, point1, point2, 2, Color.red);
			point1 = point2;
			
			point2.y = screenLocation.y;
			GCTools.renderLine(renderMat, point1, point2, 2, Color.red);
			Destroy(renderMat);

			//debug text
			GCTools.renderDebugText(id + " " + size.ToString(), screenLocation);
		}
	}

	/// <summary>
	/// Gets a child widget by the path.
	/// </summary>
	/// <returns>The widget by path.</returns>
	/// <param name="psvInput">Psv input.</param>
	public Widget getWidgetByPath(String psvInput)
	{
		// Paths are dot separated, e.g. "panel.button" finds child "panel", then its child
		// "button".
		List<string> pathList = GCTools.csvToStringList(psvInput, ".");
		return getWidgetByPath(ref pathList);
	}

	/// <summary>
	/// Gets a widget by the specified path, or returns null
	/// </summary>
	/// <returns>The widget by path safe.</returns>
	/// <param name="psvInput">Psv input.</param>
	public Widget getWidgetByPathSafe(String psvInput)
	{
		List<string> pathList = GCTools.csvToStringList(psvInput, ".");
		return getWidgetByPathSafe(ref pathList);
	}

	/// <summary>
	/// Gets the child widget by the specified pathList, logs if lacking
	/// </summary>
	/// <param name="pathList">List containing path in a '.' delimited list</param>
	/// <returns></returns>
	public Widget getWidgetByPath(ref List<string> pathList)
	{
		Widget result = getWidgetByPathSafe(ref pathList);	
		if (result != null)
			return result;

		// The list is consumed in place, so its first entry is the segment that was not found.
		Debug.LogError("Couldn't find widget '" + pathList[0] + "' as child of '" + id + "'");
		return null;
	}

	/// <summary>
	/// Gets the child widget by the specified pathList, does not log
	/// </summary>
	/// <param name="pathList">List containing path in a '.' delimited list</param>
	/// <returns></returns>
	public Widget getWidgetByPathSafe(ref List<string> pathList)
	{
		if (pathList.Count > 0)
		{
			foreach (Widget child in children)
			{
				// Only the first child with a matching id is followed, and there is no
				// backtracking to later siblings.
				if (child.id == pathList[0])
				{
					//remove from list
					pathList.RemoveAt(0);

					//if we just removed the last item, return the child
					if (pathList.Count == 0)
						return child;

					//otherwise do the same thing on the child
					return child.getWidgetByPathSafe(ref pathList);
				}
			}
		}

		return null;
	}

	public void rewind()
	{
		if (renderer is MeshRenderer)
		{
		}
	}

	public void play()
	{
		if (renderer is MeshRenderer)
		{
		}
	}

	public void pause()
	{
		if (renderer is MeshRenderer)
		{
		}
	}

	public void resume()
	{
		if (renderer is MeshRenderer)
		{
		}
	}

	public void stop()
	{
		Service_Sound.stop(audioClip);
	}

	public virtual void delTree()
	{
		foreach (Widget child in children)
		{
			child.delTree();
		}
		// Children are torn down before this widget's own mesh, material and GameObject are
		// destroyed.
		children.Clear();

		if (mesh != null)
		{
			Destroy(mesh);
			mesh = null;
		}
		
		if (material != null)
		{
			Destroy(material);
			material = null;
		}

		Destroy(gameObject);
	}

	/// <summary>
	/// Adjusts the depth for the whole tree
	/// </summary>
	/// <param name="value"></param>
	public void adjustDepthTree(float value)
	{
		// Goes through the depth setter, so each level repositions and re-sorts; every descendant
		// shifts by the same amount.
		depth += value;
		
		foreach (Widget child in children)
		{
			child.adjustDepthTree(value);
		}
	}
	
	public void unhookFromVCam()
	{
		useVCam = false;
		foreach(Widget child in children)
		{
			child.unhookFromVCam();
		}
	}

	public virtual WidgetStateData getState()
	{
		preGetState();

		WidgetStateData widgetStateData = new WidgetStateData();
		
		List<String> properties = getSaveDataProperties();		
		Dictionary<string, System.Object> propertyData = new Dictionary<string, System.Object>();
		
		//rips through the properties requested and creates a state data:key value pair 
		Type type = GetType();
		foreach(string property in properties)
		{			
			PropertyInfo propInfo = type.GetProperty(property);
			if (propInfo != null)
			{
				// When a name appears twice, the first value is kept.
				if (!propertyData.ContainsKey(property))
					propertyData.Add(property, propInfo.GetValue(this, null));
				continue;
			}
			
			FieldInfo fieldInfo = type.GetField(property);
			if (fieldInfo != null)
			{
				if (!propertyData.ContainsKey(property))
					propertyData.Add(property, fieldInfo.GetValue(this));
				continue;
			}
			
			System.Object value = getProperty(property);
			if (value != null && !propertyData.ContainsKey(property))
			{
				propertyData.Add(property, value);
				continue;
			}
		}
		
		foreach (Widget child in getChildren())
		{
			WidgetStateData childData = child.getState();			
			widgetStateData.childData.Add(child.id, childData);
		}
		
		widgetStateData.rawData.dataList = propertyData;		
		return widgetStateData;
	}

	public virtual bool hasStateChanged()
	{
		List<string> propertyList = getSaveDataProperties();		
		
		Type type = GetType();

		foreach (string property in propertyList)
		{
			// Only properties captured by SetDefaultProperties are compared. Values are compared
			// as strings, so equal text counts as unchanged.
			if (defaultProperties.ContainsKey(property))
			{
				PropertyInfo propInfo = type.GetProperty(property);
				if (propInfo != null)
				{
					if (defaultProperties[property].ToString() != propInfo.GetValue(this, null).ToString())
						return true;
					continue;
				}
			
				FieldInfo fieldInfo = type.GetField(property);
				if (fieldInfo != null)
				{
					if (defaultProperties[property].ToString() != fieldInfo.GetValue(this).ToString())
						return true;
					continue;
				}
			
				System.Object value = getProperty(property);
				if (value != null && defaultProperties[property].ToString() != value.ToString())
					return true;
			}
		}

		foreach(Widget child in getChildren())
		{
			if (child.hasStateChanged())
				return true;
		}
		
		return false;
	}

	public virtual void preGetState()
	{
	}

	public virtual void preApplyState()
	{
	}

	public virtual void postApplyState()
	{
	}

	public void applyState(WidgetStateData widgetStateData)
	{
		preApplyState();
		
		Type type = GetType();
		foreach (KeyValuePair<string, object> dataPoint in widgetStateData.rawData.dataList)
		{
			PropertyInfo propInfo = type.GetProperty(dataPoint.Key);
			if (propInfo != null)
			{
				object propertyValue = dataPoint.Value;
				
				// Values are converted when the stored runtime type differs from the member's
				// type.
				if (propInfo.PropertyType != propertyValue.GetType())
					propertyValue = Convert.ChangeType(propertyValue, propInfo.PropertyType);
				
				// Assignment goes through the property setter, so side effects such as visibility
				// propagation and repositioning still run.
				propInfo.SetValue(this, propertyValue, null);
				continue;
			}
			
			FieldInfo fieldInfo = type.GetField(dataPoint.Key);
			if (fieldInfo != null)
			{
				object fieldValue = dataPoint.Value;
				
				if (fieldInfo.FieldType != fieldValue.GetType())
					fieldValue = Convert.ChangeType(fieldValue, fieldInfo.FieldType);
					
				fieldInfo.SetValue(this, fieldValue);
				continue;
			}
			
			// Unknown keys fall through to setProperty, which the base class handles only for
			// "locationx" and "locationy".
			setProperty(dataPoint.Key, dataPoint.Value);
		}
		
		
		foreach (Widget child in getChildren())
		{
			// Children with no saved entry keep their current state.
			if (widgetStateData.childData.ContainsKey(child.id))
			{
				child.applyState(widgetStateData.childData[child.id]);
			}
		}
		postApplyState();
	}

	public virtual void setProperty(string propertyID, object propertyValue)
	{
		if (propertyID == "locationx")
		{
			// Mutating location in place skips the location setter, so the position is
			// recalculated explicitly.
			location.x = GCTools.stringToFloat(propertyValue.ToString());
			recalcPosition();
		}
		if (propertyID == "locationy")
		{
			location.y = GCTools.stringToFloat(propertyValue.ToString());
			recalcPosition();
		}
	}

	public virtual object getProperty(string propertyID)
	{		
		if (propertyID == "locationx")
		{
			return location.x;
		}
		
		if (propertyID == "locationy")
		{
			return location.y;
		}

		return null;
	}
	
	protected virtual List<string> getSaveDataProperties()
	{
		List<string> propertyList = new List<string>();
		propertyList.Add("visible");
		propertyList.Add("ActiveEnabled");
		propertyList.Add("alpha");
		propertyList.Add("locationx");
		propertyList.Add("locationy");
		return propertyList;
	}

	protected virtual void createCollider()
	{
		if (gameObject.GetComponent(typeof(MeshCollider)) == null)
			meshCollider = (MeshCollider)gameObject.AddComponent(typeof(MeshCollider));
	}

	public void createRenderer()
	{
		if (gameObject.GetComponent(typeof(MeshFilter)) == null)
		{
			filter = (MeshFilter)gameObject.AddComponent(typeof(MeshFilter));
			gameObject.AddComponent("MeshRenderer");
		}
	}

	protected virtual void initMaterial()
	{
		return;
	}

	public void setMaterial(Material material)
	{
		return;
	}

	public void setTexture(Texture2D newTexture)
	{
		if (this.graphic != null && graphic is UITexture)
		{
			((UITexture)this.graphic).mainTexture = newTexture;
		}
	}

	public void setSprite(string newSpriteID)
	{
		if (this.graphic != null && graphic is UISprite)
		{
			((UISprite)this.graphic).spriteName = newSpriteID;
			spriteID = newSpriteID;
		}
	}

	public Material getMaterial()
	{
		return material;
	}

	internal Widget getParent()
	{
		return parent;
	}

	/// <summary>
	/// Runs through all the children to clear up memory
	/// </summary>
	public virtual void cleanup()
	{
		foreach (Widget child in this.getChildren())
		{
			child.cleanup();
		}
	}
}
