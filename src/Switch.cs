/*
 * A switch block that keeps its link type and the board cells it affects, and can snapshot and
 * later restore the roads in those cells. Awake records the starting link type and scale. SetBoard
 * must be called before BackupRoadInfo, which reads each listed cell's prefab path, colours and
 * depths into lstRoadInfo. Reset re-adds those roads and restores the starting scale and link
 * type, so it rebuilds only the roads captured by the latest backup.
 */
using System.Collections.Generic;
using UnityEngine;

public class Switch : Block
{
	public enum SwitchType { a, b, c, d };

	[System.Serializable]
	public struct BlockPosition
	{
		public int x;
		public int y;

		public RotationDir rotationDir;
		public int rotationCount;
	}

	public struct RoadInfo
	{
		public string prefabName;

		public int blockIndex;

		public Color color0;
		public Color color1;

		public int layer0;
		public int layer1;

		public int x;
		public int y;
	}
	
	public enum RotationDir { CW, CCW }

	public Road.LinkType linkType;
	private Road.LinkType currLinkType;

	public SwitchType switchType;
	public BlockPosition[] blockPos;

	private Board board;

	private Vector3 startScale;
	
	private Road.LinkType startLinkType;
	
	private List<RoadInfo> lstRoadInfo = new List<RoadInfo>();

	public void SetBoard(Board b)
	{
		this.board = b;
	}

	public Board GetBoard()
	{
		return board;
	}

	public List<RoadInfo> GetRoadInfo()
	{
		return this.lstRoadInfo;
	}

	void Awake()
	{
		startLinkType = currLinkType = linkType;
		startScale = transform.localScale;
	}

	public Road.LinkType GetCurrentLinkType()
	{
		return currLinkType;
	}

	public void SetCurrLinkType(Road.LinkType linkType)
	{
		currLinkType = linkType;
	}

	public void BackupRoadInfo()
	{
		// Clearing first means repeated backups replace the snapshot instead of appending to it.
		lstRoadInfo.Clear();

		RoadInfo roadInfo;

		foreach (BlockPosition blockPos in this.blockPos) {
			roadInfo = new RoadInfo();

			Road road = board.GetRoad(blockPos.x, blockPos.y);

			// Cells with no road are skipped, so lstRoadInfo can hold fewer entries than blockPos.
			if(road != null) {
				roadInfo.x = road.GetX();
				roadInfo.y = road.GetY();
				roadInfo.blockIndex = road.blockIndex;

				// For example, a road whose roadType prints as X with blockIndex 2 gives
				// "Prefabs/Block/X2", which Reset loads through Resources.Load.
				roadInfo.prefabName = "Prefabs/Block/" + road.roadType.ToString() + roadInfo.blockIndex.ToString();

				// Colour and depth come from the first child widget and that widget's first child.
				// Missing widgets leave the fields at their defaults, a zeroed colour and depth 0.
				if(road.transform.childCount > 0) {
					UIWidget child0 = road.transform.GetChild(0).gameObject.GetComponent<UIWidget>();

					if(child0 != null) {
						roadInfo.color0 = child0.color;
						roadInfo.layer0 = child0.depth;

						if(child0.transform.childCount > 0) {
							UIWidget child1 = child0.transform.GetChild(0).gameObject.GetComponent<UIWidget>();

							if(child1 != null) {
								roadInfo.color1 = child1.color;
								roadInfo.layer1 = child1.depth;
							}
						}
					}
				}
				
				lstRoadInfo.Add(roadInfo);
			}
		}
	}

	public void Reset()
	{
		// Each snapshot entry is rebuilt at its saved x and y with its saved colours and depths.
		foreach(RoadInfo roadInfo in lstRoadInfo) {
			GameObject prefab = (GameObject)Resources.Load(roadInfo.prefabName);
			
			board.AddRoad(roadInfo.x, roadInfo.y, prefab, roadInfo.blockIndex, roadInfo.color0, roadInfo.color1, roadInfo.layer0, roadInfo.layer1, false);
		}

		transform.localScale = this.startScale;

		SetCurrLinkType(this.startLinkType);
	}
}
