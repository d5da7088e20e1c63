/*
 * Turns mouse presses on the board into tile selections, neighbour swaps and boost uses. Update
 * runs the board input only while timeScale is 1 and the GameManager and LevelManager flags allow
 * it. A press with no active tile calls SelectTile, and a later press or a drag calls AttemptMove.
 * AttemptMove sorts the pair's specials into public static flags and coordinates, swaps the two
 * tiles and sets checkswap, which Update later uses to swap them back if no match formed.
 * ClickBoostEvent arms a boost, the next press goes to SelectTileToBoost, and an idle timer shows
 * suggested matches.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerInput : MonoBehaviour
{
    /// <summary>
    /// Seconds of idle play left before a suggestion appears. Update counts it down, and it is
    /// reset to 10 while pieces move down and whenever HideSuggest runs.
    /// </summary>
    private float timetosuggest = 10f;
    /// <summary>
    /// The six boost buttons below are highlighted through their Animator "play" bool, and at most
    /// one is set true at a time.
    /// </summary>
    public GameObject horizontal_button;
    public GameObject vertical_button;
    public GameObject bom_button;
    public GameObject color_button;
    public GameObject pin_button;
    public GameObject hammer_button;
    /// <summary>
    /// Armed boost: 0 none, 1 horizontal, 2 vertical, 3 bom, 4 color, 5 pin, 6 hammer. It lasts for
    /// a single press, because SelectTileToBoost always sets it back to 0.
    /// </summary>
    int boost_select = 0;
    /// <summary>
    /// Taken from the same GameObject in Start, so a GridManager must sit beside this component.
    /// </summary>
    GridManager gridManager;
    public LayerMask Tiles;
    /// <summary>
    /// Selected tile, tinted gray, or null. Its value decides whether a press selects a tile or
    /// tries a move.
    /// </summary>
    GameObject activeTile;
    GameObject lastactiveTile;
    /// <summary>
    /// Set after AttemptMove swaps two tiles. Together with checkswap_match it tells Update to
    /// check the grid's matched result once and then clear both flags.
    /// </summary>
    public static bool checkswap = false;
    public static bool checkswap_match = false;
    /// <summary>
    /// The four fields below keep the two tiles and their grid positions from the last swap, so
    /// Update can move them back.
    /// </summary>
    GridManager.XY temp_activexy;
    GridManager.XY temp_hitxy;
    TileControl temp_activecontrol;
    TileControl temp_hitcontrol;
    public static GridManager.XY selected_xy;
    public static GridManager.XY hit_xy;
    /// <summary>
    /// For color swaps, switch_color1 always holds the color tile's cell and switch_color2 its
    /// partner, whichever tile was dragged.
    /// </summary>
    public static GridManager.XY switch_color1;
    public static GridManager.XY switch_color2;
    public static GridManager.XY switch_special;

    /// <summary>
    /// Combination flags that AttemptMove sets to describe the pair just swapped. A reselect in
    /// AttemptMove clears them together.
    /// </summary>
    public static bool is_selected = false;
    public static bool is_switchcolor = false;
    public static bool is_switchVH = false;
    public static bool is_switchVH_E = false;
    public static bool is_switchcolor_VH = false;
    public static bool is_switchcolor_E = false;
    public static bool is_switchcolor_color = false;
    public static bool is_switchE_E = false;
    /// <summary>
    /// Set on each press. Together with a held button it enables drag swaps.
    /// </summary>
    bool hold = false;
    public AudioSource click_sound;

    /// <summary>
    /// Stops the suggestion from being recomputed every frame once it has fired. HideSuggest clears
    /// it.
    /// </summary>
    bool showsuggest = false;
    List<GridManager.XY> listtilesuggest;




    /// <summary>
    /// Tile types of the first and second tile, recorded for line-special combos before the swap.
    /// </summary>
    public static int selectedtype1;
    public static int selectedtype2;

    /// <summary>
    /// Grid cell recorded for color combos. Which tile it names depends on the branch taken in
    /// AttemptMove.
    /// </summary>
    public static int colorx, colory;

    public GameObject gamemanager2object;
    /// <summary>
    /// Holds the boost counts and shop UI. It is fetched only when gamemanager2object is assigned.
    /// </summary>
    GameManager2 _gamemanager2;

    public GameObject particlebreak;
    public GameObject HammerAnimation;
    public GameObject pinprefabs;

    // Use this for initialization
    void Start()
    {
        // The static flags below belong to the class, not the instance, so they keep their values
        // across scene loads and are reset here. is_move_down starts true, which keeps Update's
        // board input off until it is cleared.
        gridManager = GetComponent<GridManager>();
        listtilesuggest = new List<GridManager.XY>();
        GameManager.is_move_down = true;
        GameManager.isadding = false;
        LevelManager.endlevel = false;
        // Update requires a timeScale of exactly 1, so a level left paused would otherwise block
        // all input.
        Time.timeScale = 1;
        if (gamemanager2object != null)
        {
            _gamemanager2 = gamemanager2object.GetComponent<GameManager2>();
        }
    }

    /// <summary>
    /// Coroutine that plays the hammer effect and then destroys one cell. It shows the animation,
    /// waits 0.2 s, destroys the cell, then hides the animation after another 0.6 s.
    /// </summary>
    IEnumerator HammerHit(int x, int y)
    {
        is_selected = false;
        HammerAnimation.SetActive(true);
        // Grid to world conversion. For example, x = 3 with Fixcenter_x = 3.5 gives a world x of
        // -0.5.
        HammerAnimation.transform.position = new Vector3(x - GridManager.Fixcenter_x, y - GridManager.Fixcenter_y, 0);
        yield return new WaitForSeconds(0.2f);
        SoundManager.PlaySound("hammer");
        gridManager.HammerHitDestroy(x, y);
        yield return new WaitForSeconds(0.6f);
        HammerAnimation.SetActive(false);
        yield return null;
    }

    public void ClickBoostEvent(int item)
    {
        // && binds tighter than ||, so each item number is paired with its own count. An empty
        // boost opens the shop instead of arming, and isadding then blocks Update's input.
        if (item == 1 && _gamemanager2.BoostHorizontal == 0 || item == 2 && _gamemanager2.BoostVertical == 0 || item == 3 && _gamemanager2.BoostBom == 0 || item == 4 && _gamemanager2.BoostColor == 0 || item == 5 && _gamemanager2.Pin == 0 || item == 6 && _gamemanager2.Hammer == 0)
        {
            GameManager.isadding = true;
            _gamemanager2.ShopItem.SetActive(true);
            _gamemanager2.blackitem.SetActive(true);
        }
        // Only one branch can run, and only when the count is above zero. An empty boost therefore
        // leaves boost_select unchanged.
        if (item == 1 && _gamemanager2.BoostHorizontal > 0)
        {
            // Dropping the current selection makes the next press go through SelectTile rather
            // than AttemptMove, and that same press then reaches SelectTileToBoost.
            if (activeTile != null)
            {
                activeTile.GetComponentInChildren<SpriteRenderer>().color = Color.white;
                activeTile = null;
            }

            // Arms the boost and lights only its own button.
            boost_select = 1;
            horizontal_button.GetComponent<Animator>().SetBool("play", true);
            vertical_button.GetComponent<Animator>().SetBool("play", false);
            bom_button.GetComponent<Animator>().SetBool("play", false);
            color_button.GetComponent<Animator>().SetBool("play", false);
            pin_button.GetComponent<Animator>().SetBool("play", false);
            hammer_button.GetComponent<Animator>().SetBool("play", false);
        }
        else if (item == 2 && _gamemanager2.BoostVertical > 0)
        {
          
            if (activeTile != null)
            {
                activeTile.GetComponentInChildren<SpriteRenderer>().color = Color.white;
                activeTile = null;
            }

            boost_select = 2;
            horizontal_button.GetComponent<Animator>().SetBool("play", false);
            vertical_button.GetComponent<Animator>().SetBool("play", true);
            bom_button.GetComponent<Animator>().SetBool("play", false);
            color_button.GetComponent<Animator>().SetBool("play", false);
            pin_button.GetComponent<Animator>().SetBool("play", false);
            hammer_button.GetComponent<Animator>().SetBool("play", false);
        }
        else if (item == 3 && _gamemanager2.BoostBom > 0)
        {
            
            if (activeTile != null)
            {
                activeTile.GetComponentInChildren<SpriteRenderer>().color = Color.white;
                activeTile = null;
            }

            boost_select = 3;
            horizontal_button.GetComponent<Animator>().SetBool("play", false);
            vertical_button.GetComponent<Animator>().SetBool("play", false);
            bom_button.GetComponent<Animator>().SetBool("play", true);
            color_button.GetComponent<Animator>().SetBool("play", false);
            pin_button.GetComponent<Animator>().SetBool("play", false);
            hammer_button.GetComponent<Animator>().SetBool("play", false);
        }
        else if (item == 4 && _gamemanager2.BoostColor > 0)
        {
            if (activeTile != null)
            {
                activeTile.GetComponentInChildren<SpriteRenderer>().color = Color.white;
                activeTile = null;
            }

            boost_select = 4;
            horizontal_button.GetComponent<Animator>().SetBool("play", false);
            vertical_button.GetComponent<Animator>().SetBool("play", false);
            bom_button.GetComponent<Animator>().SetBool("play", false);
            color_button.GetComponent<Animator>().SetBool("play", true);
            pin_button.GetComponent<Animator>().SetBool("play", false);
            hammer_button.GetComponent<Animator>().SetBool("play", false);
        }
        else if (item == 5 && _gamemanager2.Pin > 0)
        {
            
            if (activeTile != null)
            {
                activeTile.GetComponentInChildren<SpriteRenderer>().color = Color.white;
                activeTile = null;
            }

            boost_select = 5;
            horizontal_button.GetComponent<Animator>().SetBool("play", false);
            vertical_button.GetComponent<Animator>().SetBool("play", false);
            bom_button.GetComponent<Animator>().SetBool("play", false);
            color_button.GetComponent<Animator>().SetBool("play", false);
            pin_button.GetComponent<Animator>().SetBool("play", true);
            hammer_button.GetComponent<Animator>().SetBool("play", false);
        }
        else if (item == 6 && _gamemanager2.Hammer > 0)
        {
            if (activeTile != null)
            {
                activeTile.GetComponentInChildren<SpriteRenderer>().color = Color.white;
                activeTile = null;
            }

            boost_select = 6;
            horizontal_button.GetComponent<Animator>().SetBool("play", false);
            vertical_button.GetComponent<Animator>().SetBool("play", false);
            bom_button.GetComponent<Animator>().SetBool("play", false);
            color_button.GetComponent<Animator>().SetBool("play", false);
            pin_button.GetComponent<Animator>().SetBool("play", false);
            hammer_button.GetComponent<Animator>().SetBool("play", true);
        }
    }

    void SelectTileToBoost()
    {
        // The raycast is used by every boost except the hammer.
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit2D hit = Physics2D.GetRayIntersection(ray, 50f, Tiles);
        // The hammer works from the pointer position alone and needs no collider hit.
        if (boost_select == 6)
        {
            int mouseX = 0, mouseY = 0;
            // World to grid conversion. For example, a world x of 0.3 with Fixcenter_x = 3.5 gives
            // floor(0.3 + 3.5 + 0.5) = 4.
            mouseX = Mathf.FloorToInt(Camera.main.ScreenToWorldPoint(Input.mousePosition).x + GridManager.Fixcenter_x + .5f);
            mouseY = Mathf.FloorToInt(Camera.main.ScreenToWorldPoint(Input.mousePosition).y + GridManager.Fixcenter_y + .5f);
            if (mouseX >= 0 && mouseX < gridManager.GridWidth && mouseY >= 0 && mouseY < gridManager.GridHeight)
            {
                // The hammer is spent on any in-bounds cell unless its MapLevel is 1 and its
                // TileType is -1 at the same time.
                if (gridManager.MapLevel[mouseX, mouseY] != 1 || gridManager.Grid[mouseX, mouseY].TileType != -1)
                {
                    _gamemanager2.Hammer--;
                    StartCoroutine(HammerHit(mouseX, mouseY));
                }
            }
                
        }
        // Everything below needs a collider under the pointer. A press on empty space only disarms
        // the boost, and nothing is spent.
        if (hit)
        {
            if (listtilesuggest != null)
            {
                // Clearing the suggestion also restarts the idle timer.
                HideSuggest(listtilesuggest);
            }
            var _tile = hit.collider.gameObject.GetComponent<TileControl>();
            // Ordinary tiles can take the line, bom and color boosts, while puzzle pieces can only
            // take a pin.
            if (hit.collider.gameObject.tag != "puzzle")
            {

                // Only TileType 0 to 5 accepts a special. A tile made into a color tile gets
                // TileType 10, so it cannot be boosted again.
                if (gridManager.Grid[_tile.MyXY.X, _tile.MyXY.Y].TileType >= 0 && gridManager.Grid[_tile.MyXY.X, _tile.MyXY.Y].TileType <= 5)
                {

                    switch (boost_select)
                    {
                        case 1:
                            SoundManager.PlaySound("star");
                            // The grid entry and the sprite are both changed here. pre_blow_up is
                            // set along with the special, and the boost count drops by one.
                            gridManager.Grid[_tile.MyXY.X, _tile.MyXY.Y].special = GridManager.Special.Horizontal;
                            gridManager.Grid[_tile.MyXY.X, _tile.MyXY.Y].pre_blow_up = true;
                            hit.collider.gameObject.GetComponentInChildren<SpriteRenderer>().sprite = _tile._horizontal;
                            SimplePool.Spawn(particlebreak, new Vector3(_tile.MyXY.X - GridManager.Fixcenter_x, _tile.MyXY.Y - GridManager.Fixcenter_y, 0), Quaternion.identity);
                            _gamemanager2.BoostHorizontal--;

                            break;
                        case 2:
                            SoundManager.PlaySound("star");
                            gridManager.Grid[_tile.MyXY.X, _tile.MyXY.Y].special = GridManager.Special.Vertical;
                            gridManager.Grid[_tile.MyXY.X, _tile.MyXY.Y].pre_blow_up = true;

                            hit.collider.gameObject.GetComponentInChildren<SpriteRenderer>().sprite = _tile._vertical;
                            SimplePool.Spawn(particlebreak, new Vector3(_tile.MyXY.X - GridManager.Fixcenter_x, _tile.MyXY.Y - GridManager.Fixcenter_y, 0), Quaternion.identity);
                            _gamemanager2.BoostVertical--;

                            break;
                        case 3:
                            SoundManager.PlaySound("star");
                            gridManager.Grid[_tile.MyXY.X, _tile.MyXY.Y].special = GridManager.Special.Explosive;
                            gridManager.Grid[_tile.MyXY.X, _tile.MyXY.Y].pre_blow_up = true;
                            hit.collider.gameObject.GetComponentInChildren<SpriteRenderer>().sprite = _tile._explosive;
                            SimplePool.Spawn(particlebreak, new Vector3(_tile.MyXY.X - GridManager.Fixcenter_x, _tile.MyXY.Y - GridManager.Fixcenter_y, 0), Quaternion.identity);
                            _gamemanager2.BoostBom--;

                            break;
                        case 4:
                            SoundManager.PlaySound("star");
                            gridManager.Grid[_tile.MyXY.X, _tile.MyXY.Y].special = GridManager.Special.Color;
                            // A color tile also gets TileType 10, which keeps it out of the 0 to 5
                            // range checked above.
                            gridManager.Grid[_tile.MyXY.X, _tile.MyXY.Y].TileType = 10;
                            gridManager.Grid[_tile.MyXY.X, _tile.MyXY.Y].pre_blow_up = true;
                            hit.collider.gameObject.GetComponentInChildren<SpriteRenderer>().sprite = _tile._color;
                            SimplePool.Spawn(particlebreak, new Vector3(_tile.MyXY.X - GridManager.Fixcenter_x, _tile.MyXY.Y - GridManager.Fixcenter_y, 0), Quaternion.identity);
                            _gamemanager2.BoostColor--;

                            break;
                    }
                }
            }

            // Pins only a puzzle piece that is not already blocked. The spawned pin is stored in
            // PuzzleData so that SelectTile can destroy it later.
            if (boost_select == 5 )
            {
                if (hit.collider.gameObject.CompareTag("puzzle") && !hit.collider.gameObject.GetComponent<PuzzleData>().isblock)
                {
                    _gamemanager2.Pin--;
                    hit.collider.gameObject.GetComponent<PuzzleData>().isblock = true;
                    GameObject pinpuzzle = Instantiate(pinprefabs, new Vector3(hit.collider.gameObject.GetComponent<PuzzleData>().x - GridManager.Fixcenter_x, hit.collider.gameObject.GetComponent<PuzzleData>().y - GridManager.Fixcenter_y, 0), Quaternion.identity);
                    hit.collider.gameObject.GetComponent<PuzzleData>().pingameobject = pinpuzzle;
                }
            }

            // The click sound plays for any hit, even when no boost was applied.
            if (!ButtonClick.offsound)
            {
                click_sound.Play();
            }
        }

        // Disarms after any press, used or not, so a boost never carries over to a second press.
        boost_select = 0;
        horizontal_button.GetComponent<Animator>().SetBool("play", false);
        vertical_button.GetComponent<Animator>().SetBool("play", false);
        bom_button.GetComponent<Animator>().SetBool("play", false);
        color_button.GetComponent<Animator>().SetBool("play", false);
        pin_button.GetComponent<Animator>().SetBool("play", false);
        hammer_button.GetComponent<Animator>().SetBool("play", false);
        // In Update the same press already passed through SelectTile, which tinted the pressed
        // tile gray. This undoes that selection.
        if (activeTile != null)
        {
            activeTile.GetComponentInChildren<SpriteRenderer>().color = Color.white;
            activeTile = null;
        }
    }


    void Update()
    {
        // Board input and the idle timer run only while the game is unpaused, pieces are not
        // moving down, no shop is open and the level has not ended.
        if (Time.timeScale == 1 && !GameManager.is_move_down && !GameManager.isadding && !LevelManager.endlevel)
        {
            if (timetosuggest >= 0)
            {
                timetosuggest -= Time.deltaTime;
            }

            // A press with nothing selected selects a tile. Otherwise it tries to swap the active
            // tile with the tile under the pointer.
            if (Input.GetMouseButtonDown(0))
            {
                hold = true;
                if (activeTile == null)
                {

                    SelectTile();

                }
                else
                {
                    AttemptMove();
                }
            }

            if (hold && Input.GetMouseButton(0) && activeTile != null)
            {

                // Dragging more than half a world unit from the selected tile's centre tries the
                // swap without a second press. The Vector3 from ScreenToWorldPoint is turned into
                // a Vector2, so z is ignored.
                if (Vector2.Distance(Camera.main.ScreenToWorldPoint(Input.mousePosition), activeTile.transform.position) > .5f)
                {
                    AttemptMove();
                }
            }

            if (checkswap && checkswap_match)
            {

                // No match formed after the swap, so both tiles move back and the grid entries are
                // swapped back the other way round.
                if (!gridManager.matched)
                {
                    temp_activecontrol.MoveBack(temp_activexy);
                    temp_hitcontrol.MoveBack(temp_hitxy);
                    gridManager.SwitchTiles(temp_hitxy, temp_activexy);
                    is_selected = false;
                    //ใช้สลับสองข้างแล้วแมตไม่ติด สลับกระเบื้องสองข้าง
                    is_switchcolor = false;


                }

                checkswap = false;
                checkswap_match = false;
            }
        }

        // This runs outside the input gate, so the timer stays at 10 the whole time pieces are
        // moving down.
        if (GameManager.is_move_down)
        {
            timetosuggest = 10;
        }
        // Fires once per idle period. showsuggest is set even when SuggestMatched returns null, so
        // it is not retried until HideSuggest runs.
        if (timetosuggest <= 0 && !showsuggest)
        {
            listtilesuggest = gridManager.SuggestMatched();
            if (listtilesuggest != null)
            {
                ShowSuggest(listtilesuggest);
            }
            showsuggest = true;
        }


        // A boost press is handled after the ordinary selection above in the same frame, and
        // SelectTileToBoost then clears that selection.
        if (Input.GetMouseButtonDown(0))
        {
            if (boost_select > 0 && Time.timeScale == 1 && !GameManager.is_move_down && !GameManager.isadding && !LevelManager.endlevel)
            { 
                SelectTileToBoost();
             }
        }

    }



    void ShowSuggest(List<GridManager.XY> listxy)
    {

        // The Animator is switched on here because HideSuggest switches it off again.
        foreach (GridManager.XY _temp in listxy)
        {
            gridManager.Grid[_temp.X, _temp.Y].GO.GetComponent<Animator>().enabled = true;
            gridManager.Grid[_temp.X, _temp.Y].GO.GetComponent<Animator>().SetBool("suggest", true);

        }
    }

    /// <summary>
    /// Stops the hint on each listed tile, resets it and restarts the idle timer. Callers pass
    /// listtilesuggest itself, so the list is emptied only after the loop has finished with it.
    /// </summary>
    void HideSuggest(List<GridManager.XY> listxy)
    {

        foreach (GridManager.XY _temp in listxy)
        { 
            gridManager.Grid[_temp.X, _temp.Y].GO.GetComponent<Animator>().SetBool("suggest", false);
            // The child's scale is put back to 1 because switching the Animator off keeps whatever
            // scale the hint left.
            gridManager.Grid[_temp.X, _temp.Y].GO.transform.GetChild(0).localScale = new Vector3(1,1,1);
            gridManager.Grid[_temp.X, _temp.Y].GO.GetComponent<Animator>().enabled = false;
        }
        listtilesuggest.Clear();
        timetosuggest = 10f;
        showsuggest = false;
    }

    void SelectTile()
    {

        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit2D hit = Physics2D.GetRayIntersection(ray, 50f, Tiles);
        // Puzzle pieces are never selected, and a press that hits nothing leaves everything
        // unchanged.
        if (hit && hit.collider.gameObject.tag != "puzzle")
        {
            if (listtilesuggest != null)
            {
                HideSuggest(listtilesuggest);
            }
            // The first selection sets GameManager.startcountdown.
            GameManager.startcountdown = true;
            activeTile = hit.collider.gameObject;
            activeTile.GetComponentInChildren<SpriteRenderer>().color = Color.gray;
            is_selected = true;
            is_switchcolor = false;
            // A new XY is built from the tile's coordinates.
            selected_xy = new GridManager.XY(activeTile.GetComponent<TileControl>().MyXY.X, activeTile.GetComponent<TileControl>().MyXY.Y);

        }

        // Pressing a pinned puzzle piece removes its pin and unblocks it. This is skipped while
        // the pin boost is armed, so the press meant to pin a piece does not unpin it first.
        if (hit && hit.collider.gameObject.tag == "puzzle" && boost_select != 5)
        {
            if (hit.collider.gameObject.GetComponent<PuzzleData>().pingameobject != null)
            {
                Destroy(hit.collider.gameObject.GetComponent<PuzzleData>().pingameobject);
                hit.collider.gameObject.GetComponent<PuzzleData>().isblock = false;
            }
        }
    }

    void HoldMove(Vector3 mouseposition)
    {

        // The tile is fetched and the pointer position compared, but no action is taken on the
        // result.
        TileControl _tile = activeTile.GetComponent<TileControl>();
        if (mouseposition.x <= activeTile.transform.position.x)
        {
            if (Mathf.Abs(mouseposition.y - activeTile.transform.position.y) < .5f)
            {
            }
        }
    }

    /// <summary>
    /// Disarms any boost and clears all button highlights without spending anything.
    /// </summary>
    void UnClick()
    {
        boost_select = 0;
        horizontal_button.GetComponent<Animator>().SetBool("play", false);
        vertical_button.GetComponent<Animator>().SetBool("play", false);
        bom_button.GetComponent<Animator>().SetBool("play", false);
        color_button.GetComponent<Animator>().SetBool("play", false);
        pin_button.GetComponent<Animator>().SetBool("play", false);
        hammer_button.GetComponent<Animator>().SetBool("play", false);
    }

    void AttemptMove()
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit2D hit = Physics2D.GetRayIntersection(ray, 50f, Tiles);

        // A press on a puzzle piece or on nothing keeps the current selection as it is.
        if (hit && hit.collider.gameObject.tag != "puzzle")
        {
            // Only the four orthogonal neighbours qualify. An orthogonal neighbour is 1 unit away,
            // a diagonal one is about 1.414, just over the 1.41 limit, and the selected tile
            // itself is 0, under 0.5.
            if (Vector2.Distance(activeTile.transform.position, hit.collider.gameObject.transform.position) <= 1.41f && 
                Vector2.Distance(activeTile.transform.position, hit.collider.gameObject.transform.position) > .5f)
            {

                TileControl tile1 = activeTile.GetComponent<TileControl>();
                TileControl tile2 = hit.collider.gameObject.GetComponent<TileControl>();
                // Color with a plain partner whose TileType is not 50. The branches below are
                // tried in order and the first match wins. If none matches, no flag is set but the
                // tiles are still swapped.
                if (gridManager.Grid[tile1.MyXY.X, tile1.MyXY.Y].special == GridManager.Special.Color && gridManager.Grid[tile2.MyXY.X, tile2.MyXY.Y].special == GridManager.Special.None && gridManager.Grid[tile2.MyXY.X, tile2.MyXY.Y].TileType != 50)
                {
                    is_switchcolor = true;
                    switch_color1 = new GridManager.XY(tile1.MyXY.X, tile1.MyXY.Y);
                    switch_color2 = new GridManager.XY(tile2.MyXY.X, tile2.MyXY.Y);
                }
                else if (gridManager.Grid[tile2.MyXY.X, tile2.MyXY.Y].special == GridManager.Special.Color && gridManager.Grid[tile1.MyXY.X, tile1.MyXY.Y].special == GridManager.Special.None && gridManager.Grid[tile1.MyXY.X, tile1.MyXY.Y].TileType != 50)
                {
                    is_switchcolor = true;
                    // Mirrored case: the coordinates are stored crosswise so that switch_color1
                    // still names the color tile.
                    switch_color2 = new GridManager.XY(tile1.MyXY.X, tile1.MyXY.Y);
                    switch_color1 = new GridManager.XY(tile2.MyXY.X, tile2.MyXY.Y);
                }
                else if ((gridManager.Grid[tile1.MyXY.X, tile1.MyXY.Y].special == GridManager.Special.Vertical || gridManager.Grid[tile1.MyXY.X, tile1.MyXY.Y].special == GridManager.Special.Horizontal) && (gridManager.Grid[tile2.MyXY.X, tile2.MyXY.Y].special == GridManager.Special.Vertical || gridManager.Grid[tile2.MyXY.X, tile2.MyXY.Y].special == GridManager.Special.Horizontal))
                {
                    switch_special = new GridManager.XY(tile2.MyXY.X, tile2.MyXY.Y);
                    gridManager.Grid[tile1.MyXY.X, tile1.MyXY.Y].special = GridManager.Special.None;
                    gridManager.Grid[tile2.MyXY.X, tile2.MyXY.Y].special = GridManager.Special.None;

                    is_switchVH = true;
                    selectedtype1 = gridManager.Grid[tile1.MyXY.X, tile1.MyXY.Y].TileType;
                    selectedtype2 = gridManager.Grid[tile2.MyXY.X, tile2.MyXY.Y].TileType;

                }
                else if (((gridManager.Grid[tile1.MyXY.X, tile1.MyXY.Y].special == GridManager.Special.Vertical || gridManager.Grid[tile1.MyXY.X, tile1.MyXY.Y].special == GridManager.Special.Horizontal) && gridManager.Grid[tile2.MyXY.X, tile2.MyXY.Y].special == GridManager.Special.Explosive) || ((gridManager.Grid[tile2.MyXY.X, tile2.MyXY.Y].special == GridManager.Special.Vertical || gridManager.Grid[tile2.MyXY.X, tile2.MyXY.Y].special == GridManager.Special.Horizontal) && gridManager.Grid[tile1.MyXY.X, tile1.MyXY.Y].special == GridManager.Special.Explosive))
                {
                    switch_special = new GridManager.XY(tile2.MyXY.X, tile2.MyXY.Y);
                    gridManager.Grid[tile1.MyXY.X, tile1.MyXY.Y].special = GridManager.Special.None;
                    gridManager.Grid[tile2.MyXY.X, tile2.MyXY.Y].special = GridManager.Special.None;

                    is_switchVH_E = true;
                    selectedtype1 = gridManager.Grid[tile1.MyXY.X, tile1.MyXY.Y].TileType;
                    selectedtype2 = gridManager.Grid[tile2.MyXY.X, tile2.MyXY.Y].TileType;
                }
                else if ((gridManager.Grid[tile1.MyXY.X, tile1.MyXY.Y].special == GridManager.Special.Vertical || gridManager.Grid[tile1.MyXY.X, tile1.MyXY.Y].special == GridManager.Special.Horizontal) && gridManager.Grid[tile2.MyXY.X, tile2.MyXY.Y].special == GridManager.Special.Color) //tile1
                {
                    switch_special = new GridManager.XY(tile2.MyXY.X, tile2.MyXY.Y);
                    gridManager.Grid[tile1.MyXY.X, tile1.MyXY.Y].special = GridManager.Special.None;
                    gridManager.Grid[tile2.MyXY.X, tile2.MyXY.Y].special = GridManager.Special.None;

                    colorx = tile1.MyXY.X;
                    colory = tile1.MyXY.Y;
                    is_switchcolor_VH = true;
                }

                else if ((gridManager.Grid[tile2.MyXY.X, tile2.MyXY.Y].special == GridManager.Special.Vertical || gridManager.Grid[tile2.MyXY.X, tile2.MyXY.Y].special == GridManager.Special.Horizontal) && gridManager.Grid[tile1.MyXY.X, tile1.MyXY.Y].special == GridManager.Special.Color) //tile2
                {
                    switch_special = new GridManager.XY(tile1.MyXY.X, tile1.MyXY.Y);
                    gridManager.Grid[tile1.MyXY.X, tile1.MyXY.Y].special = GridManager.Special.None;
                    gridManager.Grid[tile2.MyXY.X, tile2.MyXY.Y].special = GridManager.Special.None;

                    colorx = tile2.MyXY.X;
                    colory = tile2.MyXY.Y;
                    is_switchcolor_VH = true;
                }
              
                else if (gridManager.Grid[tile1.MyXY.X, tile1.MyXY.Y].special == GridManager.Special.Color && gridManager.Grid[tile2.MyXY.X, tile2.MyXY.Y].special == GridManager.Special.Color)
                {

                    colorx = tile2.MyXY.X;
                    colory = tile2.MyXY.Y;
                    is_switchcolor_color = true;
                }
                else if (gridManager.Grid[tile1.MyXY.X, tile1.MyXY.Y].special == GridManager.Special.Color && gridManager.Grid[tile2.MyXY.X, tile2.MyXY.Y].special == GridManager.Special.Explosive)
                {
                    is_switchcolor_E = true;
                    switch_color1 = new GridManager.XY(tile1.MyXY.X, tile1.MyXY.Y);
                    switch_color2 = new GridManager.XY(tile2.MyXY.X, tile2.MyXY.Y);
                    gridManager.Grid[tile1.MyXY.X, tile1.MyXY.Y].special = GridManager.Special.None;
                    gridManager.Grid[tile2.MyXY.X, tile2.MyXY.Y].special = GridManager.Special.None;
                    colorx = tile2.MyXY.X;
                    colory = tile2.MyXY.Y;

                }
                else if (gridManager.Grid[tile1.MyXY.X, tile1.MyXY.Y].special == GridManager.Special.Explosive && gridManager.Grid[tile2.MyXY.X, tile2.MyXY.Y].special == GridManager.Special.Color)
                {
                    is_switchcolor_E = true;
                    switch_color2 = new GridManager.XY(tile1.MyXY.X, tile1.MyXY.Y);
                    switch_color1 = new GridManager.XY(tile2.MyXY.X, tile2.MyXY.Y);
                    gridManager.Grid[tile1.MyXY.X, tile1.MyXY.Y].special = GridManager.Special.None;
                    gridManager.Grid[tile2.MyXY.X, tile2.MyXY.Y].special = GridManager.Special.None;
                    colorx = tile1.MyXY.X;
                    colory = tile1.MyXY.Y;

                }
                else if (gridManager.Grid[tile1.MyXY.X, tile1.MyXY.Y].special == GridManager.Special.Explosive && gridManager.Grid[tile2.MyXY.X, tile2.MyXY.Y].special == GridManager.Special.Explosive)
                {
                    is_switchE_E = true;

                    switch_special = new GridManager.XY(tile2.MyXY.X, tile2.MyXY.Y);
                    gridManager.Grid[tile1.MyXY.X, tile1.MyXY.Y].special = GridManager.Special.None;
                    gridManager.Grid[tile2.MyXY.X, tile2.MyXY.Y].special = GridManager.Special.None;

                }


                // Records tile2's coordinates before the swap, so it holds the cell the drag or
                // press was aimed at.
                hit_xy = new GridManager.XY(tile2.MyXY.X, tile2.MyXY.Y);

                temp_activecontrol = tile1;
                temp_hitcontrol = tile2;
                // Both positions are copied before either tile moves, so each tile moves to the
                // other's former cell.
                var temp1 = tile1.MyXY;
                var temp2 = tile2.MyXY;
                temp_activexy = temp1;
                temp_hitxy = temp2;
                tile1.Move2(temp2);
                tile2.Move2(temp1);

                // The grid arrays are swapped to match the moved tiles. Update reverses this if no
                // match forms.
                gridManager.SwitchTiles(temp2, temp1);

                // Marks the swap as pending so Update can decide whether to revert it.
                checkswap = true;
                //ใช้สลับสองข้าง สลับ+ลบ

                activeTile.GetComponentInChildren<SpriteRenderer>().color = Color.white;
                // Clearing the selection makes the next press a fresh selection.
                activeTile = null;
                if (!ButtonClick.offsound)
                {
                    click_sound.Play();
                }
            }
            else
            {
                // Covers a tile that is neither adjacent nor more than 0.5 away, including the
                // selected tile itself. The selection moves to the pressed tile and every pending
                // combo flag is dropped.
                if (listtilesuggest != null)
                {
                    HideSuggest(listtilesuggest);
                }
                is_switchE_E =
                    is_switchcolor_color =
                        is_switchcolor_E =
                            is_switchcolor_VH =
                                is_switchVH_E =
                                    is_switchVH =
                                        is_switchcolor = checkswap = false;
                switch_special = null;
                activeTile.GetComponentInChildren<SpriteRenderer>().color = Color.white;
                activeTile = hit.collider.gameObject;
                activeTile.GetComponentInChildren<SpriteRenderer>().color = Color.gray;
                is_selected = true;
                selected_xy = new GridManager.XY(activeTile.GetComponent<TileControl>().MyXY.X, activeTile.GetComponent<TileControl>().MyXY.Y);
            }
        }
    }
}
