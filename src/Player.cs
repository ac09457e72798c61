/*
 * Plain data record of one player's answers, score, finish order and character.
 */
using UnityEngine;

public class Player{

	public int player;
	public int awnsers;
	public int awnsersRight;
	public int score;
	public int finishOrder;
	public int character;
}
