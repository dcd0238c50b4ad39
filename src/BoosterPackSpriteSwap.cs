/*
 * Reskins the pack for the last opened pack type. Start loads that type's top sprite sheet into a
 * name lookup and sets the bottom image. Each LateUpdate swaps whatever sprite packTop holds for
 * the same-named sprite from that sheet; names not in the sheet are left alone.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

public class BoosterPackSpriteSwap : MonoBehaviour
{
	public Image packTop;
	public Image packBottom;

	private Dictionary<string, Sprite> spriteSheetDict;

	void Start()
	{
		BoosterPackType type = MonoBehaviorSingleton<BoosterPackManager>.Instance.LastOpenedType;

		// The path ends with the enum value's name appended to "BoosterPackTop".
		string spriteSheetPath = string.Format("BoosterPacks/BoosterPackTop{0}", type);
		string spritePath = string.Format("BoosterPacks/BoosterPackBottom{0}", type);

		Sprite[] sprites = Resources.LoadAll<Sprite>(spriteSheetPath);
		// ToDictionary throws if two sprites in the sheet share a name.
		spriteSheetDict = sprites.ToDictionary(x => x.name, x => x);

		Sprite bottomSprite = Resources.Load<Sprite>(spritePath);
		packBottom.sprite = bottomSprite;
	}

	void LateUpdate()
	{
		if(spriteSheetDict.ContainsKey(packTop.sprite.name))
		{
			packTop.sprite = spriteSheetDict[packTop.sprite.name];
		}
	}    
}
