/*
 * Builds a grid of NodeCell over the platform this component sits on and marks cells that have
 * nothing below them or that touch other colliders as unwalkable. It then lays each spawn path
 * onto that grid. GenerateNode fills nodeGraph through the static GenerateNode, which moves the
 * helper transform made by Init across the platform, and then starts the path coroutine. That
 * coroutine reads the paths from SpawnManager, collects the cells between an under-bridge and an
 * on-bridge marker into bridgeList, and walks each straight waypoint segment cell by cell through
 * SetRoad. SetRoad fills nodeCellWave, one list per path index, and flags grid cells as road.
 * GetNearestNode maps world positions to cells, and the getters hand out the results once the
 * coroutine has run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
public class RouteNode : MonoBehaviour
{
	/// <summary>
	/// Flat grid of cells in row-major order, null until GenerateNode fills it; a cell's ID equals
	/// its index here, so ID = RowIndex * column count + ColumnIndex.
	/// </summary>
	private NodeCell[] nodeGraph;
	//creep行走的路线规划
    private Dictionary<int, List<NodeCellWave>> nodeCellWave = new Dictionary<int,List<NodeCellWave>>();
    /// <summary>
    /// Cells lying strictly between the under-bridge and on-bridge markers, added by bridge() and
    /// not cleared here.
    /// </summary>
    private List<NodeCell> bridgeList = new List<NodeCell> ();
	/// <summary>
	/// Transform of the NodeGenerator helper object from Init; the static GenerateNode moves it
	/// like a cursor to lay out cell centres.
	/// </summary>
	static Transform thisT;
	/// <summary>
	/// Component on the helper object; CheckInit uses its null state to create the helper only
	/// once.
	/// </summary>
	static RouteNode nodeGenerator;
	public static RouteNode instance;
    /// <summary>
    /// Paths from SpawnManager; a path's index here is its key in nodeCellWave. It stays null until
    /// path() runs.
    /// </summary>
    private List<PathTD> allWave;
	void Awake()
	{
		// The grid helper made by Init is a RouteNode too; it leaves the scene's instance in place.
		if (instance == null) instance = this;
	}
	void Start () 
	{
		
	}
	
   /// <summary>
   /// Builds the grid over this object's own transform with no height offset, then lays out the
   /// paths in a coroutine, so nodeCellWave and bridgeList fill over later frames rather than by
   /// the time this returns.
   /// </summary>
   public void GenerateNode()
    {
       float heightOffset = 0;
       nodeGraph = GenerateNode(transform, heightOffset);
       StartCoroutine(path());
     
    }


    /// <summary>
    /// Returns the list index of the given path by reference comparison, which is also its key in
    /// nodeCellWave, or -1 when it is not listed; allWave must already be set by path().
    /// </summary>
    public int GetPathId(PathTD path)
    {
        for (int i = 0; i < allWave.Count; i++)
        {
            if (allWave[i] == path)
                return i;
        }
        return -1;
    }

    public List<PathTD> getAllWave()
    {
        return allWave;
    }

    IEnumerator path()
    {
        allWave = SpawnManager.AllPath();
        // When AllPath gives an empty list, the single path from SpawnManager.Path() is added so
        // that there is one path to lay out.
        if (allWave.Count == 0)
        {
            allWave.Add(SpawnManager.Path());
        }
         bool isInitWave = false;
         // Waits at least one fixed update before laying out paths; the loop ends on its first
         // check once allWave is set.
         while (!isInitWave)
         {
             yield return new WaitForFixedUpdate();
             if (allWave != null)
                 isInitWave = true;       
         }
        
        // bridge() runs once, before any path is laid out, and reads nodeGraph, so GenerateNode
        // must have filled it.
        bridge();
        float lastDist = 0;
        // Each path i restarts roadId at 0, so roadId counts the recorded cells along one whole
        // path, while lastDist starts at 0 for the path's first segment.
        for (int i = 0; i < allWave.Count; i++)              
                {
                    int roadId = 0;
                    lastDist = 0; 
                    // Each pair of consecutive waypoints forms segment j, and the loop stops at
                    // the last waypoint. Example: waypoints in cells (row 2, col 0), (2, 3) and
                    // (5, 3) make segment 0 record columns 0, 1, 2 as roadIds 0–2, and the last
                    // segment record rows 2 to 5 as roadIds 3–6, so the corner (2, 3) is recorded
                    // once.
                    for (int j = 0; j < allWave[i].waypoints.Length; j++)
                    {
                        //start point
                        Transform tf = allWave[i].waypoints[j];
                        // Search mode ALL, so a waypoint can map onto an unwalkable cell.
                        NodeCell nc = GetNearestNode(tf.position, nodeGraph,(int)NodeSearchMode.ALL);
                        Transform nextTF = null;
                        //the next transform
                        if (j + 1 < allWave[i].waypoints.Length)
                        {
                            nextTF = allWave[i].waypoints[j + 1];
                        }
                        else
                        {
                            break;
                        }



                        // lastDist is the world distance from the previous waypoint to this one;
                        // only the first cell recorded in the segment keeps it, since it is zeroed
                        // after each recorded cell.
                        if (j != 0)
                        {
                            lastDist = Vector3.Distance(tf.position, allWave[i].waypoints[j - 1].position);
                        }
                        if (nextTF != null)
                        {
                            NodeCell nextcell = GetNearestNode(nextTF.position, nodeGraph, (int)NodeSearchMode.ALL);
                            // Position of a cell within this segment; it restarts at 0 for every
                            // segment, and a 0 sets the entry's isHaveBeginPoint.
                            int waypointIndex = 0;

                            // Only segments along one row or one column are laid out; when the end
                            // cells differ in both row and column, the segment records no cells.
                            if (nc.RowIndex == nextcell.RowIndex)
                            {
                                if (nc.ColumnIndex < nextcell.ColumnIndex)
                                {


                                    // Only the final segment includes its end cell; earlier
                                    // segments stop one short, and the shared cell becomes the
                                    // first cell of the next segment.
                                    if (allWave[i].waypoints.Length - 2 == j)
                                    {

                                        for (int c = nc.ColumnIndex; c <= nextcell.ColumnIndex; c++)
                                        {

                                            // The counters advance only when SetRoad adds an
                                            // entry, so a rejected revisit uses up no roadId.
                                            if (SetRoad(i, j,nc.RowIndex, c, roadId, waypointIndex, lastDist))
                                            {
                                                roadId++;
                                                waypointIndex++;
                                                lastDist = 0;
                                            }

                                        }

                                    }
                                    else
                                    {
                                        for (int c = nc.ColumnIndex; c < nextcell.ColumnIndex; c++)
                                        {

                                            if (SetRoad(i, j, nc.RowIndex, c, roadId, waypointIndex, lastDist))
                                            {
                                                roadId++;
                                                waypointIndex++;
                                                lastDist = 0;
                                            }
                                        }
                                    }



                                }
                                else if (nc.ColumnIndex > nextcell.ColumnIndex)
                                {

                                    // Same as the rising case, walking columns downward toward the
                                    // end cell.
                                    if (allWave[i].waypoints.Length - 2 == j)
                                    {

                                        for (int c = nc.ColumnIndex; c >= nextcell.ColumnIndex; c--)
                                        {

                                            if (SetRoad(i, j,nc.RowIndex, c, roadId, waypointIndex, lastDist))
                                            {
                                                roadId++;
                                                waypointIndex++;
                                                lastDist = 0;
                                            }
                                        }


                                    }
                                    else
                                    {
                                        for (int c = nc.ColumnIndex; c > nextcell.ColumnIndex; c--)
                                        {

                                            if (SetRoad(i, j, nc.RowIndex, c, roadId, waypointIndex, lastDist))
                                            {
                                                roadId++;
                                                waypointIndex++;
                                                lastDist = 0;
                                            }
                                        }
                                    }


                                }
                            }
                            else if (nc.ColumnIndex == nextcell.ColumnIndex)
                            {
                                // Vertical segment: walks rows toward the end cell with the same
                                // last-segment rule.
                                if (nc.RowIndex < nextcell.RowIndex)
                                {

                                    if (allWave[i].waypoints.Length - 2 == j)
                                    {

                                        for (int r = nc.RowIndex; r <= nextcell.RowIndex; r++)
                                        {

                                            if (SetRoad(i, j,r, nc.ColumnIndex, roadId, waypointIndex, lastDist))
                                            {
                                                roadId++;
                                                waypointIndex++;
                                                lastDist = 0;
                                            }
                                        }

                                    }
                                    else
                                    {

                                        for (int r = nc.RowIndex; r < nextcell.RowIndex; r++)
                                        {

                                            if (SetRoad(i, j,r, nc.ColumnIndex, roadId, waypointIndex, lastDist))
                                            {
                                                roadId++;
                                                waypointIndex++;
                                                lastDist = 0;
                                            }
                                        }
                                    }



                                }
                                else if (nc.RowIndex > nextcell.RowIndex)
                                {
                                    if (allWave[i].waypoints.Length - 2 == j)
                                    {

                                        for (int r = nc.RowIndex; r >= nextcell.RowIndex; r--)
                                        {

                                            if (SetRoad(i, j,r, nc.ColumnIndex, roadId, waypointIndex, lastDist))
                                            {
                                                roadId++;
                                                waypointIndex++;
                                                lastDist = 0;
                                            }
                                        }

                                    }
                                    else
                                    {
                                        for (int r = nc.RowIndex; r > nextcell.RowIndex; r--)
                                        {

                                            if (SetRoad(i, j, r, nc.ColumnIndex, roadId, waypointIndex, lastDist))
                                            {
                                                roadId++;
                                                waypointIndex++;
                                                lastDist = 0;
                                            }
                                        }
                                    }


                                }
                            }

                        }

                    }
        }

    }


    /// <summary>
    /// Finds an UnderBridge and an OnBridge under this object's grandparent. When both exist and
    /// their nearest cells share a row or column, adds the cells strictly between them to
    /// bridgeList. Example: markers in row 4 at columns 2 and 6 add columns 3, 4 and 5. Adjacent or
    /// identical cells add nothing, and so do markers that share neither row nor column.
    /// </summary>
    void bridge()
    {
        // Reads transform.parent.parent, so the object needs a grandparent transform or this
        // throws.
        UnderBridge under = transform.parent.parent.GetComponentInChildren<UnderBridge>();
        OnBridge on = transform.parent.parent.GetComponentInChildren<OnBridge>();
        if (under != null && on != null)
        {
            NodeCell start =  GetNearestNode(under.transform.position, nodeGraph,(int)NodeSearchMode.ALL);
            NodeCell next = GetNearestNode(on.transform.position, nodeGraph, (int)NodeSearchMode.ALL);

            if (start.RowIndex == next.RowIndex)
            {
                if (start.ColumnIndex < next.ColumnIndex)
                {
                    for (int c = start.ColumnIndex; c <= next.ColumnIndex; c++)
                    {

                        // Both end cells are skipped, so only cells between the markers count.
                        if (c == start.ColumnIndex)
                            continue;

                        if (c == next.ColumnIndex)
                            continue;

                        Setbridge(start.RowIndex, c);
                    }
                }
                else
                {
                    for (int c = start.ColumnIndex; c >= next.ColumnIndex; c--)
                    {

                        if (c == start.ColumnIndex)
                            continue;

                        if (c == next.ColumnIndex)
                            continue;

                        Setbridge(start.RowIndex, c);
                    }
                }
            }
            else if (start.ColumnIndex == next.ColumnIndex)
            {
                if (start.RowIndex < next.RowIndex)
                {
                    for (int r = start.RowIndex; r <= next.RowIndex; r++)
                    {

                        if (r == start.RowIndex)
                            continue;

                        if (r == next.RowIndex)
                            continue;

                        Setbridge(r, start.ColumnIndex);
                    }
                }
                else
                {
                    for (int r = start.RowIndex; r >= next.RowIndex; r--)
                    {

                        if (r == start.RowIndex)
                            continue;

                        if (r == next.RowIndex)
                            continue;

                        Setbridge(r, start.ColumnIndex);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Finds the cell by row and column with a linear scan and adds it to bridgeList.
    /// SingleOrDefault gives null when nothing matches and throws if several cells match. It
    /// returns true in every case.
    /// </summary>
    bool Setbridge(int row, int column)
    {
        NodeCell searchNode = nodeGraph.Where(T => T.RowIndex == row && T.ColumnIndex == column).SingleOrDefault();
        bridgeList.Add(searchNode);
        return true;
    }


    /// <summary>
    /// Records one visit of a cell by path waveId and returns whether an entry was added. A first
    /// visit in this path adds an entry with lastDist, flagged as a begin point when indexId is 0.
    /// A later visit adds an Isbridge entry without lastDist only when its roadId differs by more
    /// than 1 from the first entry's RoadId; otherwise it returns false. Example: a cell recorded
    /// at roadId 3 and crossed again at roadId 10 differs by 7, so a crossing entry is added.
    /// </summary>
    bool SetRoad(int waveId, int waypointId, int row,int column, int roadId, int indexId,float lastDist)
    {

        NodeCell searchNode = nodeGraph.Where(T => T.RowIndex == row && T.ColumnIndex == column).SingleOrDefault();
        if (!nodeCellWave.ContainsKey(waveId))
       {
            nodeCellWave.Add(waveId, new List<NodeCellWave>());
            nodeCellWave[waveId].Add(new NodeCellWave() { ID = searchNode.ID, RoadId = roadId, WaypointId = waypointId, WaypointIndex = indexId, isHaveBeginPoint = indexId == 0,lastDist  = lastDist });
       }
       else
       {
           if (nodeCellWave[waveId].Count(T => T.ID == searchNode.ID) <= 0)
           {
               nodeCellWave[waveId].Add(new NodeCellWave() { ID = searchNode.ID, RoadId = roadId, WaypointId = waypointId, WaypointIndex = indexId,isHaveBeginPoint = indexId == 0,lastDist  = lastDist });
           }
           else
           {

               // Compares against this wave's own RoadId for the cell, from its first visit.
               if (Differ(nodeCellWave[waveId].First(T => T.ID == searchNode.ID).RoadId, roadId) > 1)
               {
                   nodeCellWave[waveId].Add(new NodeCellWave() { ID = searchNode.ID, RoadId = roadId, WaypointId=waypointId,Isbridge = true,WaypointIndex = indexId });
               }
               else { return false; }

           }
       }

        // The grid cell keeps the RoadId of the first path that claimed it; later paths add their
        // own entries but leave isRoad and RoadId unchanged.
        if (!searchNode.isRoad)
        {
            searchNode.isRoad = true;
            searchNode.RoadId = roadId;
        }
        return true;
    }

    /// <summary>
    /// Absolute difference of two road ids, e.g. Differ(3, 10) = 7.
    /// </summary>
    int Differ(int a,int b)
    {
        if (a > b)
            return a - b;
        else
            return b - a;
    }
    #region find road
    /// <summary>
    /// Creates the NodeGenerator helper object; its transform serves as the layout cursor for the
    /// static GenerateNode.
    /// </summary>
    public static void Init()
    {
        var obj = new GameObject();
        nodeGenerator = obj.AddComponent<RouteNode>();
        thisT = obj.transform;
        obj.name = "NodeGenerator";
    }
    /// <summary>
    /// Creates the helper only when it does not exist yet, so repeated grid builds reuse one cursor
    /// object.
    /// </summary>
    public static void CheckInit()
    {
        if (nodeGenerator == null)
        {
            Init();
        }
    }
    // returns a node grid using the current grid layout
    public static NodeCell[] GenerateNode(Transform platform, float heightOffset)
    {
        // Grid size comes from BuildManager, and the platform's local x and z scale give its
        // extent. Cells are placed from the platform's corner, probed by a downward raycast, and
        // then checked for overlapping colliders. The cursor is reset before returning.
        CheckInit();
        float t = Time.realtimeSinceStartup;

        var obj = platform;


        float gridSize = BuildManager.GetGridSize();
        //find all node for  computer the road length
        float width = platform.localScale.x;
        float depth = platform.localScale.z;
        // Counts truncate, so a partial cell at the far edges is dropped. Example: scale x 10 and
        // z 6 with gridSize 1.5 give 6 columns (10 / 1.5 = 6.67) and 4 rows.
        int horizontalCount = (int)(width / gridSize);
        int verticalCount = (int)(depth / gridSize);

        // Through the platform's TransformPoint, local (-0.5, 0, -0.5) lands half the scaled width
        // and depth from its origin, which is the corner when the platform's mesh spans one unit.
        float leftSide = -width / 2f / width; // -.5
        float downSide = -depth / 2f / depth; // -.5
        Vector3 gridCornerPos = obj.TransformPoint(new Vector3(leftSide, 0, downSide));
        // The cursor takes the corner position and the platform's rotation, then steps half a cell
        // along its own x and z and up by heightOffset onto the first cell's centre; it has unit
        // scale, so its TransformPoint steps are in world units.
        thisT.position = gridCornerPos;
        thisT.rotation = obj.rotation;
        thisT.position = thisT.TransformPoint(new Vector3(gridSize / 2, heightOffset, gridSize / 2));
        NodeCell[] nodeGraph = new NodeCell[verticalCount * horizontalCount];
        int index = 0;
        // Rows (y, RowIndex) run along the cursor's z and columns (x, ColumnIndex) along its x;
        // index grows along each row first.
        for (int y = 0; y < verticalCount; y++)
        {
            for (int x = 0; x < horizontalCount; x++)
            {
                Vector3 pos = thisT.position;
                //this doesn't check if a platform is directly underneath, not supporting that for performance reasons for now
                pos.y += 5000;
                // The raycast tests every layer except the tower layer, starting 5000 units above
                // the cell centre.
                LayerMask mask = 1 << LayerManager.LayerTower();
                RaycastHit hit;
                if (Physics.Raycast(pos, Vector3.down, out hit, Mathf.Infinity, ~mask))
                {

                    // A hit makes a walkable cell whose y is set to heightOffset and whose z is
                    // shifted by half a cell along world z, not along the platform's axes.
                    nodeGraph[index] = new NodeCell(new Vector3(pos.x, heightOffset, pos.z + gridSize / 2), index);
                }
                else
                {
                    // With nothing below, the cell is still created but marked unwalkable.
                    nodeGraph[index] = new NodeCell(pos, index);
                    nodeGraph[index].walkable = false;
                }

                nodeGraph[index].RowIndex = y;
                nodeGraph[index].ColumnIndex = x;
                index++;
                // Step one cell along the cursor's x.
                thisT.position = thisT.TransformPoint(new Vector3(gridSize, 0, 0));

            }
            // After a row, move back the whole row width and one cell forward along the cursor's
            // z.
            thisT.position = thisT.TransformPoint(new Vector3(-horizontalCount * gridSize, 0, gridSize));

        }

        // The cursor is returned to the origin with identity rotation.
        thisT.position = Vector3.zero;
        thisT.rotation = Quaternion.identity;

        float t2 = Time.realtimeSinceStartup - t;

        index = 0;
        foreach (var n in nodeGraph)
        {
            const float OVERLAP_OFFSET = 0.45f;

            if (n.walkable)
            {
                LayerMask lm = 1 << LayerManager.LayerPlatform();
                lm |= 1 << LayerManager.LayerTower();
                if (LayerManager.LayerTerrain() >= 0) lm |= 1 << LayerManager.LayerTerrain();
                // A walkable cell becomes unwalkable when a sphere of radius 0.45 * gridSize (0.9
                // for gridSize 2) touches any collider outside the platform and tower layers; the
                // terrain layer is left out as well only when LayerTerrain returns 0 or more.
                Collider[] coll = Physics.OverlapSphere(n.pos, gridSize * OVERLAP_OFFSET, ~lm);
                if (coll.Length > 0)
                {
                    n.walkable = false;
                    index++;
                }
            }
        }
        t = Time.realtimeSinceStartup;


        return nodeGraph;
    }
    /// <summary>
    /// Planar distance with the y of both points dropped; (0, 5, 0) to (3, 0, 4) gives 5.
    /// </summary>
    private static float GetHorizontalDistance(Vector3 p1, Vector3 p2)
    {
        p1.y = 0; p2.y = 0;
        return Vector3.Distance(p1, p2);
    }
    #endregion
    #region dispaly node
    /// <summary>
    /// Editor toggle read by OnDrawGizmos.
    /// </summary>
    public bool showRoute = false;
    /// <summary>
    /// Draws a 0.2 sphere at every cell, red for road cells and white for the rest, whether
    /// walkable or not.
    /// </summary>
    void OnDrawGizmos()
    {
        if (showRoute && nodeGraph != null)
        {
            foreach (var n in nodeGraph)
            {
                Gizmos.color = Color.white;
                if (n != null && n.walkable)
                {
                    if (n.isRoad)
                    {
                        Gizmos.color = Color.red;
                    }
                    Gizmos.DrawSphere(n.pos, 0.2f);
                }
                else if (n != null && !n.walkable)
                {
                    if (n.isRoad)
                    {
                        Gizmos.color = Color.red;
                    }

                    Gizmos.DrawSphere(n.pos, 0.2f);
                }
            }
        }
    }
    #endregion
    #region find road node
    /// <summary>
    /// Nearest walkable cell in the scene instance's grid; needs instance set and its grid built.
    /// </summary>
    static public NodeCell GetNearestNode(Vector3 point)
    {
        return GetNearestNode(point, instance.GetNodeGraph(), (int)NodeSearchMode.ONLY_WALKABLE);
    }

    /// <summary>
    /// Linear scan over every cell, where strict &lt; keeps the first of equally near cells in
    /// array order. Returns null for an empty graph, when no cell fits the mode, or for a
    /// searchMode other than the three handled values.
    /// </summary>
    static public NodeCell GetNearestNode(Vector3 point, NodeCell[] graph, int searchMode = (int)NodeSearchMode.ALL)
    {
        float dist = float.PositiveInfinity;
        float minDist = float.PositiveInfinity;
        NodeCell closestNode = null;
        foreach (var node in graph)
        {

            if (searchMode == (int)NodeSearchMode.ALL)
            {
                dist = Vector3.Distance(point, node.pos);
                if (dist < minDist)
                {
                    minDist = dist;
                    closestNode = node;
                }

            }
            else if (searchMode == (int)NodeSearchMode.ONLY_WALKABLE)
            {
                if (node.walkable)
                {
                    dist = Vector3.Distance(point, node.pos);
                    if (dist < minDist)
                    {
                        minDist = dist;
                        closestNode = node;
                    }
                }
            }
            else if (searchMode == (int)NodeSearchMode.ONLY_UNWALKABLE)
            {
                if (!node.walkable)
                {
                    dist = Vector3.Distance(point, node.pos);
                    if (dist < minDist)
                    {
                        minDist = dist;
                        closestNode = node;
                    }
                }
            }

        }

        return closestNode;
    }

    /// <summary>
    /// The getters return the live grid, dictionary and list, so callers see and can change the
    /// same objects.
    /// </summary>
    public NodeCell[] GetNodeGraph()
    {
        return nodeGraph;
    }
	
    public Dictionary<int,List<NodeCellWave>> GetnodeCellWave()
    {
        return nodeCellWave;
    }
    public List<NodeCell> Getbridge()
    {
        return bridgeList;
    }
    #endregion
}

/// <summary>
/// One recorded visit of a grid cell by one path. ID is the NodeCell ID, RoadId the order along the
/// whole path, WaypointId the segment index and WaypointIndex the order within that segment.
/// Isbridge marks a repeat visit, isHaveBeginPoint the first cell of a segment, and lastDist the
/// distance from the previous waypoint, carried only by that first cell.
/// </summary>
public class NodeCellWave
{
	 public int ID
    {
        get;
        set;
    }

    public int RoadId
    {
        get;
        set;
    }
    public int WaypointId
    {
        get;
        set;
    }
	 public int WaypointIndex
    {
        get;
        set;
    }
	  public bool Isbridge
    {
        get;
        set;
    }
      public bool isHaveBeginPoint
    {
        get;
        set;
    }
      public float lastDist
      {
          get;
          set;
      }
}
#region object
/// <summary>
/// One grid cell; ID is its index in the grid array, and RoadId holds a value only after isRoad is
/// set.
/// </summary>
public class NodeCell
{
    public int ID;
    /// <summary>
    /// World position of the cell, used for the nearest-cell search and the gizmos.
    /// </summary>
    public Vector3 pos;
    public bool isRoad;
    public int RowIndex;
    public int ColumnIndex;
    public int RoadId;
    /// <summary>
    /// Defaults to walkable; GenerateNode clears it when no surface is hit below or a collider
    /// overlaps the cell.
    /// </summary>
    public bool walkable = true;

    public NodeCell() { }

    public NodeCell(Vector3 position, int id)
    {
        pos = position;
        ID = id;
    }
}
#endregion
