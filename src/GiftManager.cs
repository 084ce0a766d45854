/*
 * Works out which levels and puzzles are unlocked by walking the fixed gifts sequence up to the
 * saved giftProgress index and adding the matches to a free base of four of each. Init must run
 * before the sprite lookups, since it finds the scene containers they search. The sprite methods
 * use the unlocked count as the name of the child whose image they return.
 */
using UnityEngine;
using UnityEngine.UI;

public class GiftManager : Singleton<GiftManager>
{
    public enum GiftType
    {
        Puzzle,
        Level
    };
    
    /// <summary>
    /// Gift order by progress index; index 6 is the only level reward, and the other nine are
    /// puzzles.
    /// </summary>
    public static readonly GiftType[] gifts =
    {
        GiftType.Puzzle,
        GiftType.Puzzle,
        GiftType.Puzzle,
        GiftType.Puzzle,
        GiftType.Puzzle,
        GiftType.Puzzle,
        GiftType.Level,
        GiftType.Puzzle,
        GiftType.Puzzle,
        GiftType.Puzzle
    };
    
    int levelCount;
    int puzzlePackCount;
    GameObject puzzles;
    GameObject levels;
    
    int freeLevelCount = 4;
    int freePuzzleCount = 4;
    
    public void Init()
    {
        puzzles = GameObject.Find("GameWorld/Puzzles");
        puzzlePackCount = Utils.getChildrenInObject(puzzles, true).Count;
        
        levels = GameObject.Find("UI/ChooseLevelWindow/Canvas/ScrollView/ScrollRect/ChooseLevelContent");
        levelCount = levels.transform.childCount;
        
        Debug.Log("Found puzzles pack = " + puzzlePackCount + ", levels = " + levelCount);
    }
    
    public bool MoreGiftAvailable()
    {
        Debug.Log("giftProgress = " + UserPref.Instance.giftProgress);
        // gifts has 10 entries, so this stays true while giftProgress is 8 or below; at 9 the last
        // gift is already open.
        return UserPref.Instance.giftProgress < GiftManager.gifts.Length-1;
    }
    
    public GiftType GetLastOpenedGiftType()
    {
        if (UserPref.Instance.giftProgress >= 0 &&
            UserPref.Instance.giftProgress < GiftManager.gifts.Length)
        {
            return gifts[UserPref.Instance.giftProgress];
        }
        
        Debug.LogError("Wrong giftProgress");
        // Progress outside the array is logged and reported as a level gift.
        return GiftType.Level;
    }
    
    public int GetOpenedLevelCount()
    {
        int count = freeLevelCount;
        // Counts entries 0 through giftProgress inclusive; giftProgress 6 gives 4 + 1 = 5 levels,
        // while -1 skips the loop and leaves 4.
        for (int i = 0; i <= UserPref.Instance.giftProgress && i < gifts.Length; i++)
        {
            GiftType type = gifts[i];
            if (type == GiftType.Level)
            {
                count++; 
            }
        }
        return count;
    }
    
    public int GetOpenedPuzzleCount()
    {
        int count = freePuzzleCount;
        // Same walk for puzzles; giftProgress 6 gives 4 + 6 = 10.
        for (int i = 0; i <= UserPref.Instance.giftProgress && i < gifts.Length; i++)
        {
            GiftType type = gifts[i];
            if (type == GiftType.Puzzle)
            {
                count++; 
            }
        }
        return count;
    }
    
    public Sprite GetLastOpenedLevelSprite()
    {
        int lastOpenedIndex = GetOpenedLevelCount();
        
        DebugConsole.Log("GetLastOpenedLevelSprite index = " + lastOpenedIndex);
        
        GameObject lastOpened = Utils.getChildGameObject(levels, string.Format("Level{0}", lastOpenedIndex.ToString()), true);
        return lastOpened.GetComponent<Image>().sprite;
    }
    
    public Sprite GetLastOpenedPuzzleSprite()
    {
        int lastOpenedIndex = GetOpenedPuzzleCount();
        DebugConsole.Log("GetLastOpenedPuzzleSprite index = " + lastOpenedIndex);

        // Only direct children of the puzzles container match, named by the plain number.
        GameObject lastOpened = Utils.getChildGameObject(puzzles, lastOpenedIndex.ToString(), true, false);
        if (lastOpened == null)
        {
            Debug.LogError("Wrong puzzle index");

            return null;
        }

        GameObject back = Utils.getChildGameObject(lastOpened, "back", true);

        // When the scene object has no back child, the puzzle resource of the same name is
        // searched instead.
        if (back == null)
        {
            GameObject puzzle = Resources.Load("puzzles/" + lastOpened.name, typeof(GameObject)) as GameObject;

            back = Utils.getChildGameObject(puzzle, "back", true);
        }

        SpriteRenderer renderer = back.GetComponent<SpriteRenderer>();
        return renderer.sprite;
    }
}
