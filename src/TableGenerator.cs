/*
 * Builds a square letter grid for a word game. The input word and its random filler letters are
 * laid out as one path of neighbouring cells, and every cell left over gets "_". Both Random
 * objects are seeded from shuffleIndex, so the same arguments produce the same grid. MakeArray
 * runs the steps in order: CreateExtra, CreateNeighbors, then fillArray, which sorts the eight
 * directions by priority, finds a start cell and extends the path. canContinue and dfs check that
 * enough free cells stay reachable for the letters still to place.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Random = System.Random;

public class TableGenerator {

	int[,] Neighbors ;
	public int size;
    Random Rnd , Rnd2;
    char[] FarsiChar={'ض', 'ص', 'ث', 'ق', 'ف', 'غ', 'ع', 'ه', 'خ', 'ح', 'ج', 'چ', 'پ', 'ش', 'س', 'ی', 'ب', 'ل', 'ا', 'ت',
                        'ن', 'م', 'ک', 'گ', 'ظ', 'ط', 'ز', 'ذ', 'د', 'ژ'};
    char[] EnglishChar = { 'q', 'w', 'e', 'r', 't', 'y', 'u', 'i', 'o', 'p', 'a', 's', 'd', 'f', 'g', 'h', 'j', 'k', 'l', 'z', 'x', 'c', 'v', 'b', 'n', 'm' };

    /// <summary>
    /// The filler count m is the difficulty, capped so that word plus filler is at most 16 letters,
    /// and the grid side is the ceiling of the square root of that total. Example: a 5-letter word
    /// at difficulty 3 gives 8 letters on a 3×3 grid, which leaves one "_". ExtraIndex receives the
    /// cells of the filler letters.
    /// </summary>
    public string[,] MakeArray(string sinput, int difficulty, bool isFarsi, out List<KeyValuePair<int, int>> ExtraIndex, int shuffleIndex, out int TableSize)
    {
        int len = sinput.Length;
        Rnd = new Random(shuffleIndex);
        Rnd2 = new Random(shuffleIndex + 3);
        string extraS;
        int m;
        if (16 - len < difficulty)
            m = 16 - len;
        else
            m = difficulty;
        int n = (int)Math.Ceiling(Math.Sqrt(len + m));
        string[,] arr = new string[n, n];
        size = n;
        TableSize = n;
        if (isFarsi)
        {
            extraS = CreateExtra(sinput, m, FarsiChar);
        }
        else
        {
            extraS = CreateExtra(sinput, m, EnglishChar);
        }
        CreateNeighbors(difficulty);
        sinput = sinput + extraS;
        ExtraIndex=fillArray(arr, sinput, m, shuffleIndex, difficulty);
        fillArrayBlankRandomly(arr, "_");

        for (int i = 0; i < size; i++)
        {
            for (int j = 0; j < size; j++)
            {
                Console.Write(arr[i, j] + "  ");
            }
            Console.WriteLine();
        }
        return arr;
    }

	/// <summary>
	/// Writes ch into the last remain cells, column by column from the bottom-right corner, and
	/// overwrites whatever those cells held.
	/// </summary>
	public void fillArrayBlank(string[,] arr ,int remain , string ch){
		for(int j = size-1 ;j >=0 ;j-- ){
			for(int i = size-1 ;i >= 0 ;i -- ){
				if(remain <=0 ){
					return ;
				}
				arr [i , j] =ch;
				remain--;
			}
		}
	}
    /// <summary>
    /// Fills every cell still null with ch. The scan order doesn't change the result.
    /// </summary>
    public void fillArrayBlankRandomly(string[,] arr,string ch)
    {
        for (int j = size - 1; j >= 0; j--)
        {
            for (int i = size - 1; i >= 0; i--)
            {
                if (arr[i, j] == null)
                {
                    arr[i, j] = ch;
                }
            }
        }
    }
    /// <summary>
    /// Places extraS in reverse order into null cells, row by row, and returns their coordinates,
    /// stopping when the string runs out. Example: "ab" with free cells (0,2) then (1,0) puts 'b'
    /// at (0,2) and 'a' at (1,0).
    /// </summary>
    public List<KeyValuePair<int, int>> fillExtra(string[,] arr, string extraS)
    {
        int remain = extraS.Length - 1 ;
        List<KeyValuePair<int, int>> outList=new List<KeyValuePair<int, int>>();
        for (int i = 0; i < size; i++)
        {
            for (int j = 0; j < size; j++)
            {
                if (arr[i, j] == null)
                {
                    if (remain < 0)
                    {
                        return outList;
                    }
                    outList.Add(new KeyValuePair<int,int>(i,j));
                    arr[i, j] = extraS[remain] +"";
                    remain--;
                }
            }
        }
        return outList;
    }

	/// <summary>
	/// Draws n letters uniformly from dic using Rnd; Next's upper bound is exclusive, so every
	/// entry can be picked. An n of zero or less gives an empty string.
	/// </summary>
	public string CreateExtra(string org,int n , char[] dic){
		string extraS = string.Empty;
		int out1 ;
		char ch = 'j';
		
			for(int i = 0 ;i < n ;i++){
				out1 = Rnd.Next(0 , dic.Length );
				ch = dic[out1];
				extraS = extraS + ch;
			}
		
		return extraS;
		
	}
	
	/// <summary>
	/// Each direction gets a priority: 20+2d if orthogonal or 10+3d if diagonal, plus a random
	/// 0–11. At difficulty 0 this gives 20–31 against 10–21, so straight moves win. At difficulty
	/// 10 both ranges are 40–51, so diagonals become equally likely to be tried first.
	/// </summary>
	public void CreateNeighbors(int difficulty ){
		//array of 8x3 for the neighbors with priority
		Neighbors = new int[8,3];
		int c = 0;
		int priority=0;
		for (int i = -1;i<2 ;i++)
		{
			for (int j = -1;j<2 ;j++)
			{
				if(j == 0 && i == 0){
					continue;
				}
				
				
				Neighbors[c,0] = i;
				Neighbors[c,1] = j;
				
				if(i == 0 || j == 0){
                    priority = 20 + difficulty*2;
				}
				else
				{
                    priority = 10 + difficulty * 3;
				}
				
				priority = priority + Rnd.Next(0,12);
				
				Neighbors[c,2] = priority;
				c++;
				
			}
		}
	}
	
	/// <summary>
	/// Swapping whenever entry i outranks entry j, over every pair, leaves the rows sorted by
	/// descending priority, so fillArray tries the highest priority first.
	/// </summary>
	public void SortNeighbors(int shuffleIndex , int difficulty){
		for(int i = 0 ;i < 8 ;i++){
			for(int j = 0 ;j < 8  ; j++){
				if(Neighbors[i,2] > Neighbors[j,2]){
					int[] temp = new int[3];
					temp[0] = Neighbors[j , 0];
					temp[1] = Neighbors[j , 1];
					temp[2] = Neighbors[j , 2];
					Neighbors[j , 0] = Neighbors[i , 0];
					Neighbors[j , 1] = Neighbors[i , 1];
					Neighbors[j , 2] = Neighbors[i , 2];
					Neighbors[i , 0] = temp[0];
					Neighbors[i , 1] = temp[1];
					Neighbors[i , 2] = temp[2];
				}
			}
		}
	}
	
	/// <summary>
	/// Draws an index below stringLength with Rnd2 and maps it by column. Example: size 3 and rand
	/// 5 give StartJ 1 and StartI 2.
	/// </summary>
	public void GetNextStartPoint(string[,] arr , int stringLength , out int StartI ,out int StartJ , int shuffleIndex,int difficulty){
		int rand = Rnd2.Next(0 , stringLength);
	

		StartJ = rand / size;
		StartI = rand - (StartJ*size);
		
		
	}
	
	/// <summary>
	/// Places the first letter at random cells until the free region around the cell can hold the
	/// rest of the letters, restoring the cell after each rejected draw.
	/// </summary>
	public void FindStartPoint(string[,] arr , string sinput , out int StartI , out int StartJ ,int shuffleIndex,int difficulty){ 
		while(true){
		GetNextStartPoint(arr , sinput.Length , out StartI , out StartJ, shuffleIndex , difficulty);
			string temp = arr[StartI , StartJ];
			arr[StartI , StartJ ] = sinput[0]+"";
			
			if(canContinue(arr , StartI , StartJ , sinput.Length-1 )){
				break;
			}
			arr[StartI , StartJ ] = temp;
		}
	}
	
	
	
	/// <summary>
	/// For each later letter, tries the neighbours of the last placed cell in sorted order and
	/// keeps the first free in-bounds cell for which canContinue holds for the remaining letters.
	/// The list gets the cells of letters with index k at or beyond the original word length, which
	/// are the m filler letters.
	/// </summary>
	public List<KeyValuePair<int,int>>  fillArray(string[,] arr, string sinput , int m , int shuffleIndex , int difficulty){
		int next_i = 0;
		int next_j = 0;
        List<KeyValuePair<int, int>> outList = new List<KeyValuePair<int, int>>();
		SortNeighbors(shuffleIndex , difficulty);
		FindStartPoint(arr , sinput, out next_i , out next_j , shuffleIndex , difficulty);
	for(int k = 1 ; k < sinput.Length ; k++){
			for(int n = 0 ;n < 8 ;n++){
				int neighbor_i = Neighbors[n, 0] + next_i; 
				int neighbor_j = Neighbors[n ,1] + next_j;
				if(validIndex(neighbor_i , neighbor_j)){
				if(arr[neighbor_i,  neighbor_j] == null || isDigit(arr[neighbor_i,  neighbor_j])){
					
					string val = arr[neighbor_i , neighbor_j];
					arr[neighbor_i , neighbor_j] = sinput[k]+"";
						if(canContinue( arr , neighbor_i ,  neighbor_j , sinput.Length-k-1)){
							next_i = neighbor_i;
							next_j = neighbor_j;
                            if (k > sinput.Length - m - 1)
                            {
                                outList.Add(new KeyValuePair<int,int>(next_i,next_j));
                            }
							break;
						}
						arr[neighbor_i , neighbor_j] = val ;

				}
				}
			}
	}
        return outList;
	}
	
	/// <summary>
	/// A remain of 0 always succeeds. Otherwise the result is true if any free neighbour starts a
	/// path, as measured by dfs_first, of at least remain cells. ClearArr runs before each
	/// measurement and sets any digit cell to null.
	/// </summary>
	public bool canContinue(string[,] arr , int si , int sj , int remain ){
		if(remain == 0 ){
			return true;
		}
		for(int n = 0 ; n < 8 ; n++){
			int i = Neighbors[n ,0] + si;
			int j = Neighbors[n ,1] + sj;
			if(validIndex(i , j)){
				if( arr[i , j] == null || isDigit(arr[i , j])){
					ClearArr(arr);
					int max = dfs_first(arr, i , j);
					if(max >= remain){
						return true;
					}
				}
			}
		}
		return false;
	}
	
	public int dfs_first(string[,] arr , int si , int sj  ){
		int maxC = 0;
		dfs(arr , si , sj , 0 , ref maxC);
		return maxC;
	}
	
	public void ClearArr(string[,] arr){
		for(int i = 0 ;i < size ;i++ ){
			for(int j = 0 ;j < size ; j++ ){
				if(isDigit(arr[i, j])){
					arr[i,j] = null;
				}
			}
		}
	}
	
	public bool isDigit(string s){
		int n=0;
		if(int.TryParse(s , out n)){
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Tries every simple path through null cells in eight directions, marking the current path
	/// with "*" and unmarking it on return. maxC ends as the longest path length counting the start
	/// cell. The self step (k=0, l=0) does nothing because that cell is already marked. The cost
	/// grows quickly with free cells, but the grid has at most 16 cells while the word has 16
	/// letters or fewer.
	/// </summary>
	public void dfs(string[,] arr , int i , int j , int SCounter , ref int maxC)
	{		
		if(arr[i, j] == null){
			SCounter++;
			arr[i, j] = "*";
			for( int k = -1 ;k < 2 ;k++){
				for(int l = -1 ; l < 2 ;l++){
					if(validIndex(i+k ,j+l)){
						dfs(arr , i+k , j+l , SCounter , ref maxC );		
					}
				}
			}
			if(maxC < SCounter){
				maxC=SCounter;
			}
			
			arr[i,j] = null;
		}	
	}
	
	public bool validIndex(int i , int j){
		return (i >= 0 && i < size && j >= 0 && j < size);
	}
	
}
