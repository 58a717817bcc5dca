/*
 * Grid algorithms for a level held in sLevel, run on one shared integer grid. FindPath marks
 * blocked, open and arrow cells through PrepareMapForAlg, spreads a breadth-first wave from the
 * start, then walks back from the finish along falling step numbers. MatchObjects and
 * MatchCatsOnly fill the same grid with object codes through PrepareMapForMatch. They then
 * flood-fill same-coloured groups and check cats against their neighbours. Each public call
 * rebuilds the grid first, so calls must not interleave.
 */
using UnityEngine;
using System.Collections.Generic;

public class s_Algorithms : MonoBehaviour {
    public s_Level sLevel;
	/// <summary>
	/// Fixed at 18 by 18, so a level wider or taller than 18 would index past it.
	/// </summary>
	private int[,] tmpMap=new int[18, 18];

	/// <summary>
	/// Codes each cell: 777 is blocked, -1 is open, and -1000 to -1003 is an arrow cell. The finish
	/// is -999, or -1100 to -1103 if it holds an arrow.
	/// </summary>
	private void PrepareMapForAlg(TPoint iFinish) {
		int lw = sLevel.levelwidth;
		int lh = sLevel.levelheight;
		
		for (int i=0;i<lw;i++)
		{
			for (int j=0;j<lh;j++)
			{
				// The border ring is always blocked, so the wave's unchecked neighbour lookups
				// never leave the grid when they start inside it.
				if ((i==0)||(i==lw-1)||(j==0)||(j==lh-1))
					tmpMap[i,j]=777; else {
							tmpMap[i,j]=-1;

					// Если земли нет, закрыть ход
					if (!(sLevel.Map[i,j].activeSelf)) 
								 tmpMap[i,j]=777;

					// Если что то на пути - закрыть ход
					else if (sLevel.Objects[i,j].activeSelf)
					{
						s_Object curObject=(s_Object) (sLevel.Objects[i,j].GetComponent<s_Object>());
						// Small objects and objType 2 do not block the way.
						if (!((curObject.small) || (curObject.objType==2)))
							 tmpMap[i,j]=777;
					} // if (sLevel.Objects[i,j].activeSelf)

					// Проверка ворот
					s_Block curBlock=(s_Block) (sLevel.Map[i,j].GetComponent<s_Block>());
					if (!(curBlock.CheckGate(false))) tmpMap[i,j]=777;
					// Проверка стрелок
					if (curBlock.arrow && tmpMap[i,j]!=777)	 tmpMap[i,j]=-1000-curBlock.kind+1; 
				}
			}
		}
		// Обработка перемещаемых объектов
		int NumTrolls=sLevel.MovedObjectsSlotSize;
		for (int i=0;i<NumTrolls;i++)
		{
			if (sLevel.MovedObjects[i].activeSelf)
			{
				s_MovingObject curMovingObject=(s_MovingObject) (sLevel.MovedObjects[i].GetComponent<s_MovingObject>());
				// A moving object blocks the cell in its b field.
				tmpMap[curMovingObject.b.X,curMovingObject.b.Y]=777;
			}
		}

		// big will check on main(corner) block
		if (sLevel.boss) {
			// The boss takes its stored cell and the cell to its right.
			tmpMap [sLevel.boss_pos.X, sLevel.boss_pos.Y] = 777;
			tmpMap [sLevel.boss_pos.X + 1, sLevel.boss_pos.Y] = 777;
		}

		// Приготовления для финишной точки
		if ((tmpMap[iFinish.X,iFinish.Y]<=-1000)&&(tmpMap[iFinish.X,iFinish.Y]>=-1003))
			tmpMap[iFinish.X,iFinish.Y]=tmpMap[iFinish.X,iFinish.Y]-100; else tmpMap[iFinish.X,iFinish.Y]=-999;

	} // PrepareMapForAlg

	/// <summary>
	/// Takes one step back along the wave numbers, from a cell holding StepIndex to a neighbour
	/// holding StepIndex-1 that may step into this cell (an arrow cell only from its side), and
	/// appends that neighbour to the path.
	/// </summary>
	private bool CheckBackStep(ref int tX, ref int tY, int iDir, ref int StepIndex, ref TAlgResult result) {
		int lw=sLevel.levelwidth;
		int lh=sLevel.levelheight;
		// Looks at the neighbour in direction iDir. It succeeds only if that neighbour holds the
		// previous wave number. If the current cell is an arrow, its kind must also equal
		// (iDir+2)%4+1.
		if ((tX+F.dir[iDir].X>=1)&&(tX+F.dir[iDir].X<lw)&&(tY+F.dir[iDir].Y>=1)&&(tY+F.dir[iDir].Y<lh))
		if ((tmpMap[tX+F.dir[iDir].X,tY+F.dir[iDir].Y]==StepIndex-1)&&(StepIndex!=0)&&(!sLevel.Map[tX,tY].GetComponent<s_Block>().arrow||sLevel.Map[tX,tY].GetComponent<s_Block>().kind==(iDir+2)%4+1))
		{
			// Moves back one layer and appends that cell, so the path grows from the finish toward
			// the start.
			StepIndex=StepIndex-1;
			tX=tX+F.dir[iDir].X;
			tY=tY+F.dir[iDir].Y;
			result.Path.Add(F.Point(tX,tY));
			return true;
		}
		return false;
	}




	/// <summary>
	/// Find path using "Nest algorithm"
	/// </summary>
	public TAlgResult FindPath(TPoint iStart, TPoint iFinish) {
		int lw=sLevel.levelwidth;
		int lh=sLevel.levelheight;

		// tmpPoints is the frontier being expanded and tmpPoints2 collects the next layer.
		List<TPoint> tmpPoints=new List<TPoint>(); tmpPoints.Add(iStart);
		List<TPoint> tmpPoints2=new List<TPoint>();

		PrepareMapForAlg(iFinish);
		// Set after preparation so the start reads as step 0, even if preparation had blocked it.
		tmpMap[iStart.X,iStart.Y]=0;

		TAlgResult result; result=new TAlgResult(); result.PathWasFound=false; result.Path=new List<TPoint>();
		
		int iter=0;
		// Each pass of the outer loop handles one layer, so lw*lh passes bound the search. Empty
		// frontiers just use up passes until this limit reports no path.
		int MaxIter=lw*lh;

		bool complete=false;
		int StepIndex=1;
		while (complete==false)
		{
			if (iter>MaxIter) {result.PathWasFound=false; return result;}
			iter=iter+1;
			int tmpCount=tmpPoints.Count;
			for (int w=tmpCount-1;w>=0;w--)
			{
				for (int iDir=0;iDir<=3;iDir++)
				{
					// An open cell, or an arrow cell entered in its own direction, gets the
					// current step number and joins the next layer.
					if ((tmpMap[tmpPoints[w].X+F.dir[iDir].X, tmpPoints[w].Y+F.dir[iDir].Y]==-1)||(tmpMap[tmpPoints[w].X+F.dir[iDir].X, tmpPoints[w].Y+F.dir[iDir].Y]==-1000-iDir))
					{
						tmpMap[tmpPoints[w].X+F.dir[iDir].X, tmpPoints[w].Y+F.dir[iDir].Y]=StepIndex;
						tmpPoints2.Add(tmpPoints[w]+F.dir[iDir]);
					} else 
					if ((tmpMap[tmpPoints[w].X+F.dir[iDir].X, tmpPoints[w].Y+F.dir[iDir].Y]==-999)||(tmpMap[tmpPoints[w].X+F.dir[iDir].X, tmpPoints[w].Y+F.dir[iDir].Y]==-1100-iDir))
					{
						// The finish counts as reached from the same directions. It is never
						// numbered, so it stands at StepIndex and its predecessor holds
						// StepIndex-1.
						complete=true;
						int tX=iFinish.X;
						int tY=iFinish.Y;
						result.Path.Clear();
						result.Path.Add(F.Point(tX,tY));

						// The back walk tries the last used direction first, so the path keeps
						// straight runs where it can.
						int cDir=1;

						// Example: start (2,2) and finish (4,2) on one open row. (3,2) gets 1,
						// then (3,2) sees the finish at StepIndex 2. The walk goes from (4,2) to
						// the cell holding 1, then to the start, which holds 0.
						while(tmpMap[tX,tY]!=0)
						{
							// Обычный путь
							if (!CheckBackStep (ref tX, ref tY, cDir, ref StepIndex, ref result)) 
								for (int checkDir=0;checkDir<=3;checkDir++)
									if (checkDir!=cDir)
										if (CheckBackStep (ref tX, ref tY, checkDir, ref StepIndex, ref result))
										{
											cDir=checkDir;
											break;
										}
						}

						// Reversal puts the start first and the finish last. Both are part of the
						// path.
						result.Path.Reverse();
						result.PathWasFound=true;
						return result;
					}
				}
				tmpPoints.RemoveAt(tmpPoints.Count-1);
				// Once the current layer is used up, the step number rises and the collected layer
				// becomes the frontier.
				if (tmpPoints.Count<=0)  // cleared out
				{
					StepIndex++;
					for (int ix=0;ix<tmpPoints2.Count;ix++) tmpPoints.Add(tmpPoints2[ix]);
					tmpPoints2.Clear();
					break;
				}
			}
		} 
		result.Path.Add(F.Point(0,0));
		return result;
	} // FindPath




	/// <summary>
	/// Makes an unchecked group of the given colour with an empty list.
	/// </summary>
	private static TObjectsMatchedGroups emptyTObjectsMatchedGroups(int igroupColor){TObjectsMatchedGroups result=new TObjectsMatchedGroups();result.WasChecked=false;result.groupColor=igroupColor;result.Group=new List<TObjectForDestroy>();result.Group.Clear();return result;}
	
	
	private static TObjectForDestroy ObjectForDestroy(int pX, int pY, int Kind) {
		return new TObjectForDestroy {pX=pX, pY=pY, Kind=Kind};
	}
	
	
	/// <summary>
	/// Cell codes: 0 is nothing or an unmatched object, 1 to 6 is a settled objType 1 object by
	/// kind, 20+kind is a cat (objType 5) and 40+kind is a bonus (objType 4).
	/// </summary>
	private void PrepareMapForMatch() {
		int lw=sLevel.levelwidth;
		int lh=sLevel.levelheight;
		
		for (int i=0;i<lw;i++)
		{
			for (int j=0;j<lh;j++)
			{
				tmpMap[i,j]=0;
				GameObject tmpObj=sLevel.Objects[i,j];

				s_Object tmpGO=(s_Object) tmpObj.GetComponent<s_Object>();
				if (tmpObj.activeSelf)
				{
					if ((tmpGO.objType==1)&&(!tmpGO.growing)&&(!tmpGO.small)) tmpMap[i,j]=tmpGO.kind;
					if ((tmpGO.objType==5)) tmpMap[i,j]=20+tmpGO.kind;
					if ((tmpGO.objType==4)) tmpMap[i,j]=40+tmpGO.kind;
				}
			}
		}
	}

    /// <summary>
    /// Counts the unbounded neighbours of each colour 1 to 6 and returns the cells of the most
    /// common colour. It returns none if no neighbour has a colour.
    /// </summary>
    private List<TPoint> GetSameColors(int iX, int iY) {
		List<TPoint> result=new List<TPoint>();
		

		int klrs=6;
		int[] kc=new int[klrs];
		for (int o=1;o<=klrs;o++) 
			for (int i=0;i<4;i++)
				if ((tmpMap[iX+F.dir[i].X,iY+F.dir[i].Y]==o)&&(!sLevel.Objects[iX+F.dir[i].X,iY+F.dir[i].Y].GetComponent<s_Object>().bounded)) kc[o-1]=kc[o-1]+1;

		int mr=0;
		int mrcolor=-1;
		// A strict comparison makes ties go to the lowest colour. For example, neighbours 2, 5, 2,
		// 5 return the two colour-2 cells.
		for (int o=0;o<klrs;o++) 
		if (mr<kc[o]) {mr=kc[o]; mrcolor=o;}
		if (mr>0)
		{
			for (int i=0;i<4;i++)
				if ((tmpMap[iX+F.dir[i].X,iY+F.dir[i].Y]==mrcolor+1)&&(!sLevel.Objects[iX+F.dir[i].X,iY+F.dir[i].Y].GetComponent<s_Object>().bounded)) result.Add(F.Point(iX+F.dir[i].X,iY+F.dir[i].Y));
		}

		return result;
	}

    /// <summary>
    /// Runs three passes in order: cats, then coloured groups, then pure bonus groups. Each pass
    /// clears the cells it uses in tmpMap, so later passes cannot use them again.
    /// </summary>
    public TMatchResult MatchObjects() {	// Собственно алгоритм матчинга
		int lw=sLevel.levelwidth;
		int lh=sLevel.levelheight;
		
		TMatchResult result; result=new TMatchResult(); result.MatchWasDone=false; result.ObjectsGroups=new List<TObjectsMatchedGroups>();
		
		PrepareMapForMatch();

		// Проверяем коты
		for (int i=1;i<lw-1;i++)
		{
			for (int j=1;j<lh-1;j++)
			{
				// Если это свободный кот - проверить его на наличие рядом
				if ((tmpMap[i,j]>=21)&&(tmpMap[i,j]<=25))
				{
					int catkind=tmpMap[i,j];
					List<TPoint> TmpMatchGroup=GetSameColors(i,j);
					// Cats 22, 24 and 25 need two matching neighbours, cat 23 needs three and cat
					// 21 needs all four.
					if ((((catkind==22)||(catkind==24)||(catkind==25))&&(TmpMatchGroup.Count>=2))||
				        ((catkind==21)&&(TmpMatchGroup.Count>=4))||((catkind==23)&&(TmpMatchGroup.Count>=3)))
					{
						result.MatchWasDone=true;
						sLevel.Objects[i,j].GetComponent<s_Object>().Killcat(TmpMatchGroup);

						tmpMap[i,j]=0; // Мертвый кот

						// Clearing the cat and its victims keeps them out of the following passes.
						for (int k=0;k<TmpMatchGroup.Count;k++)	tmpMap[TmpMatchGroup[k].X,TmpMatchGroup[k].Y]=0;
					} 

				}
			}
		}

		// Проверяем объекты
		for (int i=1;i<lw-1;i++)
		{
			for (int j=1;j<lh-1;j++)
			{
				// Если это свободный объект - проверить на совпадение и запомнить
				if ((tmpMap[i,j]>=1)&&(tmpMap[i,j]<=6)) 
				{
					List<TPoint> TmpMatchGroup=new List<TPoint>();
					List<TPoint3> TmpMatchBonusGroup=new List<TPoint3>();
					int ColorToMatch=tmpMap[i,j];

					// The flood fill zeroes every cell it visits. This keeps each coloured cell in
					// at most one group, even when the group fails.
					TmpMatchGroup=checkMatch(ColorToMatch, F.Point(i,j), TmpMatchGroup, ref TmpMatchBonusGroup);

					int ltmGps=TmpMatchGroup.Count;
					// Any bonus cells in the group count toward the three needed, and all group
					// members are recorded with the starting colour as Kind.
					if (ltmGps>=3) // Нашли!
					{
						result.ObjectsGroups.Add(emptyTObjectsMatchedGroups(ColorToMatch));
						result.ObjectsGroups[result.ObjectsGroups.Count-1].Group.Clear();

						for (int k=0;k<ltmGps;k++)
							result.ObjectsGroups[result.ObjectsGroups.Count-1].Group.Add(
								ObjectForDestroy(TmpMatchGroup[k].X, TmpMatchGroup[k].Y, ColorToMatch));

						result.MatchWasDone=true;
					} 
					else {
						// A failed group gives its bonus cells back their original codes, so
						// another colour or the bonus pass can still claim them.
						for (int k=0;k<TmpMatchBonusGroup.Count;k++)
							tmpMap[TmpMatchBonusGroup[k].X, TmpMatchBonusGroup[k].Y]=TmpMatchBonusGroup[k].Z;
					}

				}
			}
		}

		// Проверяем объекты - бонусы
		for (int i=1;i<lw-1;i++)
		{
			for (int j=1;j<lh-1;j++)
			{
				// Если это свободный объект - проверить на совпадение и запомнить
				if ((tmpMap[i,j]>=41)&&(tmpMap[i,j]<=44)) 
				{
					List<TPoint> TmpMatchGroup=new List<TPoint>();
					int ColorToMatch=tmpMap[i,j];
					
					// Any mix of bonus codes 41 to 44 joins one group.
					TmpMatchGroup=checkMatch(ColorToMatch, F.Point(i,j), TmpMatchGroup);

					int ltmGps=TmpMatchGroup.Count;
					if (ltmGps>=3) // Нашли!
					{
						// Bonus-only groups carry colour 0, and each Kind is the code of the cell
						// the fill started from.
						result.ObjectsGroups.Add(emptyTObjectsMatchedGroups(0));
						result.ObjectsGroups[result.ObjectsGroups.Count-1].Group.Clear();
						
						for (int k=0;k<ltmGps;k++)
							result.ObjectsGroups[result.ObjectsGroups.Count-1].Group.Add(
								ObjectForDestroy(TmpMatchGroup[k].X, TmpMatchGroup[k].Y, ColorToMatch));
						
						result.MatchWasDone=true;
					} 
				}
			}
		}

		return result;
	} // MatchObjects

    /// <summary>
    /// Runs the cat pass of MatchObjects on its own, so ObjectsGroups stays empty.
    /// </summary>
    public TMatchResult MatchCatsOnly() {	// Проверить только коты
		int lw=sLevel.levelwidth;
		int lh=sLevel.levelheight;
		
		TMatchResult result; result=new TMatchResult(); result.MatchWasDone=false; result.ObjectsGroups=new List<TObjectsMatchedGroups>();

		PrepareMapForMatch();
		
		// Проверяем коты
		for (int i=1;i<lw-1;i++)
		{
			for (int j=1;j<lh-1;j++)
			{
				// Если это свободный кот - проверить его на наличие рядом
				if ((tmpMap[i,j]>=21)&&(tmpMap[i,j]<=25))
				{
					int catkind=tmpMap[i,j];
					List<TPoint> TmpMatchGroup=GetSameColors(i,j);
					if ((((catkind==22)||(catkind==24)||(catkind==25))&&(TmpMatchGroup.Count>=2))||
					    ((catkind==21)&&(TmpMatchGroup.Count>=4))||((catkind==23)&&(TmpMatchGroup.Count>=3)))
					{
						result.MatchWasDone=true;
						sLevel.Objects[i,j].GetComponent<s_Object>().Killcat(TmpMatchGroup);
						
						tmpMap[i,j]=0; // Мертвый кот
						
						for (int k=0;k<TmpMatchGroup.Count;k++)	tmpMap[TmpMatchGroup[k].X,TmpMatchGroup[k].Y]=0;
					} 
					
				}
			}
		}

		return result;
	} // MatchCatsOnly

	// Собственно рекурсивный процесс матчинга объектов
	private List<TPoint> checkMatch(int k, TPoint p, List<TPoint> coords, ref List<TPoint3> bonuses) {
		// A depth-first fill that appends to the list it was given. Zeroing a cell before
		// recursing stops revisits, and recursion depth can reach the group size. Bonus cells join
		// any colour and are logged with their codes.
		List<TPoint> result=coords; result.Add(p);
		
		if ((tmpMap[p.X, p.Y]>=41)&&(tmpMap[p.X, p.Y]<=44)) bonuses.Add(F.Point3(p.X, p.Y, tmpMap[p.X, p.Y]));
		
		tmpMap[p.X, p.Y] = 0;
		
		for (int i = 0; i <= 3; i++) {
			int obj=tmpMap[p.X + F.dir[i].X, p.Y + F.dir[i].Y];
			if ((obj==k)||(obj>=41)&&(obj<=44)) result = checkMatch(k, F.Point(p.X + F.dir[i].X, p.Y + F.dir[i].Y), result, ref bonuses);
		}
		return result;
	}

	// Собственно рекурсивный процесс матчинга объектов
	private List<TPoint> checkMatch(int k, TPoint p, List<TPoint> coords) {
		// The same fill without logging bonuses, used where bonus codes never need restoring.
		List<TPoint> result=coords; result.Add(p);
		
		tmpMap[p.X, p.Y] = 0;
		
		for (int i = 0; i <= 3; i++) {
			int obj=tmpMap[p.X + F.dir[i].X, p.Y + F.dir[i].Y];
			if ((obj==k)||(obj>=41)&&(obj<=44)) result = checkMatch(k, F.Point(p.X + F.dir[i].X, p.Y + F.dir[i].Y), result);
		}
		return result;
	}



}
