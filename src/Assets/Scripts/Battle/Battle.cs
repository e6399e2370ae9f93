/*
 * Runs a turn-based fight between two teams, the user's character and generated bots, and renders
 * the results as rich-text log and roster strings. NewBattle resets the shared static teams and
 * places the user at a random slot. It fills the other slots with bots at the user's level,
 * renames duplicate names and sets starting positions on a one-dimensional line, team 0 at or
 * below zero and team 1 at or above it. Each NextStep call is one round: it clears per-round
 * counters, lets the bot AI choose aims, targets, grenades and advances, resolves grenades,
 * weapons and launchers fighter by fighter, then applies bonuses, recounts survivors, checks for
 * the end and rebuilds the texts. All state lives in static fields, so every instance shares one
 * battle, and NewBattle must run before NextStep because the Teams entries stay null until
 * ResetBattle fills them.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

public sealed class Battle
{
	
	public Battle()
	{
		PocDb.Load();
		BotDb.Load();
	}

	/// <summary>
	/// One builder shared by every text routine. Each routine clears it by setting Length to 0
	/// before writing, so it must turn its text into a string, by ToString or by concatenating into
	/// a field, before another routine starts writing.
	/// </summary>
	private static readonly System.Text.StringBuilder _sb = new System.Text.StringBuilder();
	/// <summary>
	/// Index 0 is the red team and index 1 the blue team, matching the _winner values and the
	/// greeting colours. ResetBattle creates both entries on first use and reuses the same objects
	/// afterwards.
	/// </summary>
	public static readonly Team[] Teams = new Team[2];
	private static BattleType _battleType = BattleType.Special;
	/// <summary>
	/// EndBattle sets this once a side has no living fighters. NextStep returns at once while it is
	/// true, and ResetBattle clears it.
	/// </summary>
	public static bool BattleEnd;
	public static List<PocLib> PocLib = new List<PocLib>();
	public static List<BotLib> BotLib = new List<BotLib>();
	/// <summary>
	/// ResetBattle sets it to 0 and each NextStep increments it before anything else, so the first
	/// resolved round is 1. DeadRound is compared with it, which lets fighters killed this round
	/// still act and be logged.
	/// </summary>
	private static int _battleRound;
	/// <summary>
	/// Accumulated battle log as rich text. WriteGreeting replaces it and WriteLog prepends every
	/// new line, so the newest entries sit at the top.
	/// </summary>
	public static string SurfaceBattle;
	/// <summary>
	/// Roster text per team, rebuilt by ShowTeams after setup and after every round.
	/// </summary>
	public static string[] SurfaceTeam = new string[2];
	/// <summary>
	/// -1 marks a draw or a battle still running. NewBattle sets -1 and EndBattle sets the final
	/// value.
	/// </summary>
	private static int _winner;//0 – red team, 1 – blue team;
	/// <summary>
	/// The user's living enemies, rebuilt at the end of every ShowTeams. Idx is the enemy's index
	/// in its team's Players list, the same index that Target stores.
	/// </summary>
	public static List<Target> UserTargets = new List<Target>();
	/// <summary>
	/// Position of the user in Teams. A _userNum of -1 matches no slot, so GenerateBots creates
	/// only bots, RunBotAi drives every fighter and no log line gets the maroon user highlight.
	/// </summary>
	private static int _userTeam = 0;
	private static int _userNum = 0;

	//эффекты от гранат
	private static readonly GrenadesEffects Grenades = new GrenadesEffects();

	#region Public Methods
	public void NewBattle()
		{
			// A Levels[0] of 5 or more starts a battle with random level-based gear. Below that,
			// bots get the fixed Special weapons.
			NewBattle(Controller.User.Levels[0] >= 5 ? BattleType.Random : BattleType.Special);
		}

	public void NewBattle(BattleType type)
		{
			NewBattle(type, Controller.User);
		}

	public void NewBattle(BattleType type, MainPlayer user)
		{
			// The default size is 15 fighters per team, the user included.
			NewBattle(type, user, new byte[] { 15, 15 });
		}
	#endregion
	#region Private Methods
	private void ResetBattle()
		{
			// Creates each Team on the first battle and resets the existing one afterwards, so the
			// Teams entries keep their identity across battles. The end flag and the round counter
			// go back to their starting values.
			Grenades.Clear();
			for (var i = 0; i < 2; i++)
				{
					if (Teams[i] == null)
						{
							Teams[i] = new Team();
						}
					else
						{
							Teams[i].Reset();
						}
				}
			BattleEnd = false;
			_battleRound = 0;
		}

	/// <summary>
	/// Builds a complete battle, and the order of steps matters. ResetBattle empties the teams, and
	/// the user's slot is chosen before GenerateBots so that it can insert Controller.User there.
	/// CheckNames then runs on the filled lists. Per-player fields are reset before UpdatePlayer
	/// and the TotalHp sum, and the texts are rendered last. teamsize needs two entries, one per
	/// team.
	/// </summary>
	public void NewBattle(BattleType type, MainPlayer user, byte[] teamsize)
	{
		_battleType = type;
		ResetBattle();
		_winner = -1;

		// With no user, a _userNum of -1 leaves every slot to bots. Controller.User is still
		// marked dead at distance 0, and its level still sets the bot levels in GenerateBots.
		if (user == null)
			{
				_userTeam = 0;
				_userNum = -1;
				Controller.User.IsDead = true;
				Controller.User.Distance = 0;
			}
		else
			{
				// Random.Range with int arguments excludes the upper bound. With teamsize {15, 15}
				// the user lands on team 0 or 1 at an index from 0 to 14.
				_userTeam = Random.Range(0, 2);
				_userNum = Random.Range(0, _userTeam == 0 ? teamsize[0] : teamsize[1]);
			}

		GenerateBots(teamsize);
		CheckNames();

		// Clears every fighter's per-battle statistics, the user included, since Controller.User
		// carries these fields over from earlier battles. Team is assigned before SetDistance
		// because the sign of the starting position depends on it. Num is the index used by
		// round-damage lookups, user detection and logging.
		for (var i = 0; i < 2; i++)
			{
				for (var e = 0; e < Teams[i].Players.Count; e++)
					{
						Teams[i].Players[e].IsDead = false;
						Teams[i].Players[e].DeadRound = 0;
						Teams[i].Players[e].Team = i;

						Teams[i].Players[e].Damage = 0;
						Teams[i].Players[e].GrenadeDamage = 0;
						Teams[i].Players[e].GrenadeKills = 0;
						Teams[i].Players[e].Kills = 0;
						Teams[i].Players[e].BattleExp = 0;
						Teams[i].Players[e].WonMoney = 0;
						Teams[i].Players[e].Mclaud = false;
						Teams[i].Players[e].Num = e;
						for (var b = 0; b < 3; b++)
							{
								Teams[i].Players[e].Hitted[b] = false;
							}

						SetDistance(Teams[i].Players[e]);
					}
			}

		// Health[1] is read right after UpdatePlayer and summed into TotalHp, which GetSkillsExp
		// later divides by.
		for (var i = 0; i < 2; i++)
			{
				foreach (var e in Teams[i].Players)
					{
						e.UpdatePlayer();
						Teams[i].TotalHp += e.Health[1];
					}
			}

		// The roster is drawn first, and the greeting then replaces the whole log, starting a
		// fresh one for this battle.
		ShowTeams();
		WriteGreeting();
	}

	//задаем начальную дистанцию
	//min(weap1.range, weap2.range)/2, будет макс дистанция
	private void SetDistance(Character player)
	{
		// The starting position is half the shorter range of the two weapon slots, with an odd
		// value raised by one before halving. Example: slot 2 range 7 and slot 1 range 5 give 5,
		// raised to 6 and halved to 3, so team 0 stands at -3 and team 1 at +3, six apart. With no
		// slot 2 weapon the start is 0, since slot 1 can only lower the value.
		player.Distance = 0;
		var maxrange = 0;

		if (player.Slots[2] != null)
			{
				maxrange = player.Slots[2].Get().WeapRange;
			}

		if (player.Slots[1] != null)
			{
				if (player.Slots[1].Get().WeapRange < maxrange)
					{
						maxrange = player.Slots[1].Get().WeapRange;
					}
			}

		if (maxrange%2 != 0)
			{
				maxrange += 1;
			}

		maxrange /= 2;

		if (player.Team == 0)
			{
				maxrange *= -1;
			}

		player.Distance = maxrange;
	}

	//сравнивание имен, чтобы не было одинаковых
	private void CheckNames()
	{
		// Compares every name with the name of every other fighter on both teams. On a match, the
		// fighter at Teams[b].Players[g] gets a suffix of the team index plus the player index.
		// Example: a duplicate at team 1, index 2 becomes "Name 3". The user's entry is skipped,
		// so the user's name never changes. Size equals Players.Count here because GenerateBots
		// has just set it.
		for (var i = 0; i < 2; i++)
			{
				for (var e = 0; e < Teams[i].Size; e++)
					{
						for (var b = 0; b < 2; b++)
							{
								for (var g = 0; g < Teams[b].Size; g++)
									{
										if (Teams[i].Players[e].Name == Teams[b].Players[g].Name && (i != b || e != g))
											{
												if (b == _userTeam && g == _userNum)
													{
														continue;
													}
												Teams[b].Players[g].Name = Teams[b].Players[g].Name + " " + (b + g);
											}
									}
							}
					}
			}
	}

	//Full auto battle
	private IEnumerator AutoBatle()
	{
		while (!BattleEnd)
			{
				yield return new WaitForSeconds(1);
				NextStep();
			}
	}

	//сброс данных игрока перед каким либо иным обсчетом
	private void ResetStep()
	{
		// Zeroes the per-round counters that WriteLog reads. These are the bullets per hand and
		// hit location (0 to 2, plus the red-marked location 3), the hits per hand, the
		// round-damage table per hand against every fighter of both teams, the grenade flag and
		// both step flags. It must run before any action in NextStep, or the log would mix in the
		// previous round.
		for (var i = 0; i < 2; i++)
			{
				foreach (var e in Teams[i].Players)
					{
						for (var a = 0; a < 2; a++)
							{
								for (var b = 0; b < 4; b++)
									{
										e.SetBullets(a, b, 0);
									}
								e.Hits[a] = 0;
								for (var t = 0; t < 2; t++)
									for (var n = 0; n < Teams[t].Players.Count; n++)
										e.SetRoundDamage(a, t, n, 0);
							}

						e.GrenadeUsed = false;
						e.Gone[0] = e.Gone[1] = false;
					}
			}
	}

	//использование гранат
	private void UseGrenade(int team, Character attacker)
	{
		// Throws the grenade in slot 5 at Target[0] on the enemy team. Registering it with
		// Grenades and granting the skill exp happen even when the target is out of range. In
		// range, every fighter of both teams within WeapRadius of the target's distance takes
		// damage, the thrower's own team included. Slot 5 is emptied only at the very end because
		// GetDamage with hand 2 still reads it.
		var enemyTeam = team == 0 ? 1 : 0;
		Grenades.Add(team, attacker.Slots[5]);
		var grenade = attacker.Slots[5].Get();
		attacker.AddSkillsExp(1, grenade.GrenadeExp);

		attacker.GrenadeUsed = true;

		var target = attacker.Target[0];
		var distance = GetDistance(attacker, Teams[enemyTeam].Players[target]);

		if (grenade.WeapRange >= distance)
			{
				// Hits[0] works as a flag here: 0 until something is caught in the blast, then 1.
				// WriteLog uses it to choose between the "no one hit" line and the damage list.
				attacker.Hits[0] = 0;

				var firstDis = Teams[enemyTeam].Players[target].Distance - grenade.WeapRadius;
				var endDis = Teams[enemyTeam].Players[target].Distance + grenade.WeapRadius;

				// Walks every distance in the blast. Example: a target at 4 with radius 1 covers
				// 3, 4 and 5.
				for (var i = firstDis; i <= endDis; i++)
					{
						for (var t = 0; t < 2; t++)
							{
								foreach (var e in Teams[t].Players)
									{
										// Skips fighters who died in an earlier round. Those
										// killed this round, including by an earlier blow in this
										// same step, can still be hit.
										if ((e.IsDead && (!e.IsDead || e.DeadRound != _battleRound)) || e.Distance != i)
											{
												continue;
											}

										attacker.Hits[0] = 1;
										// Random.Range(0, 3) picks location 0, 1 or 2, so grenades
										// never produce location 3. Round damage is recorded
										// before clamping, so the log shows the rolled damage
										// while Health, Damage and BattleExp use only the health
										// actually left.
										var hit = Random.Range(0, 3);
										var damage = GetDamage(hit, 2, true, false, attacker, e);
										attacker.SetRoundDamage(0, t, e.Num, attacker.GetRoundDamage(0, t, e.Num) + damage);

										if (e.Health[0] - damage <= 0)
											{
												damage = (int) e.Health[0];
											}

										e.Health[0] -= damage;

										// Hurting one's own team lowers Damage and BattleExp
										// instead of raising them, with both floored at 0.
										if (t == team)
											{
												attacker.Damage -= damage;
												attacker.BattleExp -= GetBattleExp(damage, attacker, e);

												if (attacker.Damage < 0)
													attacker.Damage = 0;

												if (attacker.BattleExp < 0)
													attacker.BattleExp = 0;
											}
										else
											{
												attacker.Damage += damage;
												attacker.BattleExp += GetBattleExp(damage, attacker, e);
											}

										// Only the blow that brings a living fighter to 0 or below
										// marks the death. A kill is counted only against the
										// enemy team, but a friendly fighter brought to 0 still
										// dies.
										if (!(e.Health[0] <= 0) || e.IsDead)
											continue;

										if (t != team)
											attacker.Kills++;

										e.IsDead = true;
										e.DeadRound = _battleRound;
									}
							}
					}
			}

		// The name and effect are copied before the slot is emptied, so WriteLog can still name
		// the grenade and its smoke or light effect.
		attacker.Grenade.Name = grenade.Name;
		attacker.Grenade.Effect = grenade.Grenade.Effect;

		attacker.Slots[5] = null;
	}

	//использование оружия
	private void UseWeapon(int team, int hand, Character attacker)
	{
		// Resolves one hand's gun against its chosen enemy. Every shot passes a sighting roll and
		// then a hit roll, and the summed damage is applied once at the end. Rolls use
		// Random.Range(0, 100) + 1, a value from 1 to 100, so "roll <= x" succeeds x percent of
		// the time.
		var enemyTeam = team == 0 ? 1 : 0;
		var target = attacker.Target[hand];
		var enemy = Teams[enemyTeam].Players[target];
		var visible = GetVisible(attacker, enemy);
		var weapon = attacker.Slots[hand + 1].Get();
		var accuracy = weapon.Accuracy;

		// Accuracy is floored at 5, so a shot that matches the enemy's move always keeps at least
		// a 5 percent chance.
		if (accuracy < 5) accuracy = 5;

		var damageAll = 0;

		for (var i = 0; i < weapon.Shoots; i++)
			{
				// The shot goes on if either the visibility roll or the roll against
				// attacker.Teplo succeeds. Example: visibility 60 with a Teplo of 0 gives 60
				// percent.
				if (Random.Range(0, 100) + 1 <= visible || Random.Range(0, 100) + 1 <= attacker.Teplo)
					{
						var hitted = false;
						//если противник стоит там куда бьет нашь герой, то попадание,
						//зависит не от точности, а от навыка -> опыта -> меткости
						//зависит также и от цели
						if (attacker.Shoot[hand] == enemy.Move)
							{
								if (Random.Range(0, 100) + 1 <= accuracy)
									hitted = true;
							}
						else
							{
								// When the aim did not match the enemy's move, the chance is
								// accuracy/20 plus half of Stats[1] above 10. Example: accuracy 60
								// and Stats[1] 14 give 3 + 2 = 5 percent. A weapon with accuracy
								// of 100 or more gets no chance at all off-aim.
								if (accuracy < 100)
									{
										if (Random.Range(0, 100) + 1 <= accuracy/20f + (attacker.Stats[1] - 10f)/2f)
											hitted = true;
									}
							}

						if (hitted)
							{
								// The location 0 to 2 is random, and a Stats[1]/4 percent roll
								// upgrades it to location 3. Example: Stats[1] 20 gives 5 percent.
								var hit = Random.Range(0, 3);
								//шанс попадания в голову
								if (Random.Range(0, 100) + 1 <= attacker.Stats[1]/4f)
									{
										hit = 3;
									}
								attacker.Hits[hand] += 1;
								attacker.SetBullets(hand, hit, attacker.GetBullets(hand, hit) + 1);
								damageAll += GetDamage(hit, hand, false, false, attacker, enemy);
							}

						// Explosive bullets turn a missed hit roll into a reduced hit: the
						// location roll uses Stats[2] instead, and GetDamage divides the damage by
						// 5 to 10. A shot that failed the sighting roll gets nothing.
						if (weapon.WeapExplBullets && !hitted)
							{
								var hit = Random.Range(0, 3);
								if (Random.Range(0, 100) + 1 <= attacker.Stats[2]/4f)
									{
										hit = 3;
									}
								attacker.Hits[hand] += 1;
								attacker.SetBullets(hand, hit, attacker.GetBullets(hand, hit) + 1);
								damageAll += GetDamage(hit, hand, false, true, attacker, enemy);
							}
					}
			}
		// The hand's round damage is stored at team index 0 under the target's index, before
		// clamping. WriteLog reads the same entry.
		attacker.SetRoundDamage(hand, 0, target, damageAll);

		// Health, Damage and BattleExp use only the damage that fits in the remaining health.
		// Example: 30 rolled against 12 health applies 12.
		if (enemy.Health[0] - damageAll <= 0)
			{
				damageAll = (int) enemy.Health[0];
			}

		enemy.Health[0] -= damageAll;
		attacker.Damage += damageAll;
		attacker.BattleExp += GetBattleExp(damageAll, attacker, enemy);

		// The !IsDead check gives only one kill per victim, even when several hands or fighters
		// finish the same target within a round.
		if (enemy.Health[0] <= 0 && !enemy.IsDead)
			{
				attacker.Kills++;
				enemy.IsDead = true;
				enemy.DeadRound = _battleRound;
			}
	}

	//использование гранатометода
	private void UseLauncher(int team, int hand, Character attacker)
	{
		// Fires a launcher from one hand. The shell lands at the chosen enemy's distance, and each
		// shot is rolled separately against every fighter of either team within WeapRadius, so
		// allies in the zone can be hurt. The aim-match roll compares Random.Range(0, 100), a
		// value from 0 to 99, with accuracy. Off-aim the chance is accuracy/3 percent, so accuracy
		// 60 gives 20.
		var enemyTeam = (team == 0) ? 1 : 0;
		var target = attacker.Target[hand];
		var enemy = Teams[enemyTeam].Players[target];
		var weapon = attacker.Slots[hand + 1].Get();
		var accuracy = weapon.Accuracy;

		if (accuracy < 5) accuracy = 5;

		var firstDis = enemy.Distance - weapon.WeapRadius;
		var endDis = enemy.Distance + weapon.WeapRadius;

		for (var i = firstDis; i <= endDis; i++)
			{
				for (int t = 0; t < 2; t++)
					{
						for (var t2 = 0; t2 < Teams[t].Players.Count; t2++)
							{
								// enemy is reused for whichever fighter is being checked, so from
								// here on it no longer means the chosen target.
								enemy = Teams[t].Players[t2];
								if (enemy.IsDead && (!enemy.IsDead || enemy.DeadRound != _battleRound))
									continue;

								if (enemy.Distance != i)
									continue;

								int damageAll = 0;
								//если противник в зоне поражения
								for (var shot = 0; shot < weapon.Shoots; shot++)
									{
										var hitted = false;
										//если противник стоит там куда бьет нашь герой, то попадание,
										//зависит не от точности, а от навыка -> опыта -> меткости
										if (attacker.Shoot[hand] == enemy.Move)
											{
												if (Random.Range(0, 100) <= accuracy)
													hitted = true;
											}
										else
											{
												if (Random.Range(0, 100) + 1 <= accuracy/3f)
													hitted = true;
											}
										if (hitted)
											{
												// Location 3 comes from a Stats[1]/6 percent roll,
												// otherwise a random 0 to 2. Hits[hand] is set to 1
												// as a flag for WriteLog, not as a count.
												var hit = (Random.Range(0, 100) + 1 <= attacker.Stats[1]/6f) ? 3 : Random.Range(0, 3);
												attacker.Hits[hand] = 1;
												damageAll += GetDamage(hit, hand, true, false, attacker, enemy);
											}
									}
								// Damage is added up per team and index, so WriteLog can list
								// every fighter the shell touched, allies included.
								attacker.SetRoundDamage(hand, t, t2, attacker.GetRoundDamage(hand, t, t2) + damageAll);

								if (enemy.Health[0] - damageAll <= 0)
									{
										damageAll = (int) enemy.Health[0];
									}

								enemy.Health[0] -= damageAll;
								if (t == team)// friendly fire
									{
										attacker.Damage -= damageAll;
										attacker.BattleExp -= GetBattleExp(damageAll, attacker, enemy);

										//чтобы убивая союзников герой не мог
										//получить отрицательные значения "damage" и "battleexp"
										if (attacker.Damage < 0)
											attacker.Damage = 0;

										if (attacker.BattleExp < 0)
											attacker.BattleExp = 0;
									}
								else
									{
										attacker.Damage += damageAll;
										attacker.BattleExp += GetBattleExp(damageAll, attacker, enemy);
									}

								// As with grenades, a kill is counted only against the enemy, yet
								// an ally brought to 0 still dies this round.
								if (!(enemy.Health[0] <= 0) || enemy.IsDead) continue;

								if (t != team)
									attacker.Kills++;
								enemy.IsDead = true;
								enemy.DeadRound = _battleRound;
							}
					}
			}
	}

	//шаг вперед
	private void Go(int team, Character attacker)
	{
		// Steps one unit toward the other side. Team 0 moves up and team 1 moves down, since they
		// start at negative and positive positions. A GetBonus(Bonus.Secondstep) chance out of 10
		// allows a second step if CheckGo passes at the new position; a bonus of 3 means 30
		// percent. Gone records each step for WriteLog.
		attacker.Gone[0] = true;

		if (team == 1)
			--attacker.Distance;
		else
			++attacker.Distance;

		if (Random.Range(0, 10) + 1 <= attacker.GetBonus(Bonus.Secondstep) && CheckGo(attacker))
			{
				attacker.Gone[1] = true;

				if (team == 1)
					--attacker.Distance;
				else
					++attacker.Distance;
			}
	}

	//следующий шаг боя
	public void NextStep()
	{
		// Resolves one round. Fighters act in team order 0 then 1, and by list index within a
		// team, so damage from earlier actors lands first. Fighters killed this round still shoot
		// and move, because only deaths from earlier rounds are skipped. After all actions,
		// bonuses may heal or revive, the survivor count is refreshed and the texts are rebuilt.
		if (BattleEnd)
			return;

		_battleRound++;

		ResetStep();

		//обнуляем солому прошлого раунда
		Grenades.Step();
		//запуск AI команд бота
		RunBotAi();

		for (var i = 0; i < 2; i++)
			{
				foreach (var e in Teams[i].Players)
					{
						if (e.IsDead && (!e.IsDead || e.DeadRound != _battleRound))
							continue;

						var enemyTeam = i == 0 ? 1 : 0;

						//если у игрока есть скилл, и он бросил гранату, тогда все остальное пропускается
						if (e.UseGrenade && e.Slots[5] != null && e.Slots[5].Get().ItemType == It.Grenade)
							{
								// A throw needs the UseGrenade flag and a grenade still in slot 5.
								// Throwing replaces both hands' fire for this round.
								UseGrenade(i, e);
							}
						else
							{
								//огонь из двух стволов, по очереди
								for (var b = 0; b < 2; b++)
									{
										if (e.Slots[b + 1] != null)
											{
												var weapon = e.Slots[b + 1].Get();
												var target = e.Target[b];
												// A hand fires only if its target is within
												// WeapRange. Any other item type in a weapon slot
												// does nothing.
												var distance = GetDistance(e, Teams[enemyTeam].Players[target]);

												if (weapon.WeapRange >= distance)
													{
														//наносим урон
														switch (weapon.ItemType)
															{
																case It.Weapon:
																		UseWeapon(i, b, e);
																		break;
																case It.Launcher:
																		UseLauncher(i, b, e);
																		break;
																default:
																		//пропускаем
																		break;
															}
													}
											}
									}
							}

						//если был шаг до врага
						//шаг
						if (e.WannaGo)
							{
								// Movement comes after firing, so a fighter's own shots use its
								// position before the move. Fighters who act later in the round
								// see the new position.
								if (CheckGo(e))
									{
										Go(i, e);
									}
							}
					}
			}

		//активация бонусов игроков
		ActiveBonuses();
		// UpdateTeamsCount must run after ActiveBonuses, so fighters revived this round count as
		// alive. It must also run before EndBattle, which decides the result from Size.
		UpdateTeamsCount();
		EndBattle();
		ShowTeams();
		WriteLog();
	}

	//конец боя, если обе команды стали равны нулю = ничья
	private void EndBattle()
	{
		// Ends the battle once at least one side has no living fighters. If both sides are empty
		// it is a draw (-1); otherwise the side with survivors wins. Only Controller.User is
		// rewarded here. It gains level exp from BattleExp and a victory if its team won, or a
		// defeat otherwise, a draw included. It also gets skill exp for the skill of its slot 2
		// weapon, or of slot 1 when slot 2 is empty.
		if (Teams[0].Size != 0 && Teams[1].Size != 0)
			return;

		BattleEnd = true;
		if (Teams[0].Size == 0 && Teams[1].Size == 0)
			_winner = -1;
		else
			{
				if (Teams[0].Size != 0 && Teams[1].Size == 0)
					_winner = 0;
			}
		if (Teams[1].Size != 0 && Teams[0].Size == 0)
			_winner = 1;

		var user = Controller.User;
		if (_userTeam == _winner)
			{
				user.AddLevelsExp(0, user.BattleExp);
				user.Victory++;
			}
		else
			{
				user.Defeat++;
			}

		var skill = user.Slots[2] != null ? user.Slots[2].Get().Skill : user.Slots[1].Get().Skill;
		user.AddSkillsExp((int) skill, GetSkillsExp(user));
		user.RemoveBonuses();
		user.AddBonus(10);
	}
	#endregion

	#region Generate Bot!
	//случайный бот из базы
	private BotLib GetBot()
	{
		// Picks a uniformly random template from BotLib, which needs at least one entry.
		return BotLib[Random.Range(0, BotLib.Count)];
	}

	//генерация нового бота
	private Character GenerateBot(string name, Skill skill, int level)
	{
		// Builds one bot at the given level. A random BotLib template supplies the name (unless
		// one is given), the sex and the death message. A random skill picks the main weapon,
		// skill points and armour scale with level, and the level's Ups points are spent on stats.
		// Example: at level 10, Levels[1] and Levels[2] are each 10/5 = 2 plus Random.Range(0, 6),
		// so 2 to 7.
		var p = new Character();

		var bot = GetBot();
		p.Name = name == string.Empty ? bot.Name : name;
		p.Sex = bot.Sex;
		p.DieMessage = bot.DieMessage;
		p.Levels[0] = level;
		p.Ups = p.Levels[0];
		p.Levels[1] = (p.Levels[0] / 5) + Random.Range(0, p.Levels[0] / 2 + 1);
		p.Levels[2] = (p.Levels[0] / 5) + Random.Range(0, p.Levels[0] / 2 + 1);

		// Random.Range(0, 6) picks one of the first six Skill values by their numeric order.
		Skill sk = (Skill) Random.Range(0, 6);

		// Special battles give only a slot 2 weapon from the fixed Special set. Any skill outside
		// the four listed falls back to Auto.
		if (_battleType == BattleType.Special)
			{
				switch (sk)
					{
						case Skill.Pistol:
							p.Slots[2] = Items.GetSpecial(Skill.Pistol);
							break;
						case Skill.Auto:
							p.Slots[2] = Items.GetSpecial(Skill.Auto);
							break;
						case Skill.Heavy:
							p.Slots[2] = Items.GetSpecial(Skill.Heavy);
							break;
						case Skill.Sniper:
							p.Slots[2] = Items.GetSpecial(Skill.Sniper);
							break;
						default:
							sk = Skill.Auto;
							p.Slots[2] = Items.GetSpecial(Skill.Auto);
							break;
					}
			}
		else if (_battleType == BattleType.Random)
			{
				// Random battles gate skills by level: Sniper needs level 6 and Bomb needs level
				// 12, otherwise Auto and Heavy are used. Every item is drawn with the bot's level
				// as both bounds. A main weapon that is not two-handed also brings a slot 1
				// off-hand item.
				if (p.Levels[0] < 6 && sk == Skill.Sniper)
					sk = Skill.Auto;
				if (p.Levels[0] < 12 && sk == Skill.Bomb)
					sk = Skill.Heavy;

				switch (sk)
					{
						case Skill.Pistol:
							p.Slots[2] = Items.GetPistol(p.Levels[0], p.Levels[0]);
							break;
						case Skill.Bomb:
							p.Slots[2] = Items.GetLauncher(p.Levels[0], p.Levels[0]);
							break;
						case Skill.Auto:
							p.Slots[2] = Items.GetAuto(p.Levels[0], p.Levels[0]);
							break;
						case Skill.Heavy:
							p.Slots[2] = Items.GetMachinegun(p.Levels[0], p.Levels[0]);
							break;
						case Skill.Shotgun:
							p.Slots[2] = Items.GetShotgun(p.Levels[0], p.Levels[0]);
							break;
						case Skill.Sniper:
							p.Slots[2] = Items.GetSniper(p.Levels[0], p.Levels[0]);
							break;
						default:
							p.Slots[2] = Items.GetAuto(p.Levels[0], p.Levels[0]);
							break;
					}

				if (!p.Slots[2].Get().TwoHanded)
						{
							p.Slots[1] = Items.GetOneHand(p.Levels[0], p.Levels[0]);
						}
			}

		#region skill

		// Skill points for the chosen skill grow with level. Example: level 12 gives 5 +
		// Random.Range(0, 8), so 5 to 12. A level above 50 or below 0 matches no branch and keeps
		// the default skill value.
		if (p.Levels[0] >= 0 && p.Levels[0] <= 4)
			p.Skills[(int) sk] = Random.Range(0, 4);
		else if (p.Levels[0] >= 5 && p.Levels[0] <= 10)
			p.Skills[(int) sk] = 3 + Random.Range(0, 6);
		else if (p.Levels[0] >= 11 && p.Levels[0] <= 15)
			p.Skills[(int) sk] = 5 + Random.Range(0, 8);
		else if (p.Levels[0] >= 16 && p.Levels[0] <= 25)
			p.Skills[(int) sk] = 10 + Random.Range(0, 5);
		else if (p.Levels[0] >= 26 && p.Levels[0] <= 35)
			p.Skills[(int) sk] = 13 + Random.Range(0, 9);
		else if (p.Levels[0] >= 36 && p.Levels[0] <= 40)
			p.Skills[(int) sk] = 18 + Random.Range(0, 7);
		else if (p.Levels[0] >= 41 && p.Levels[0] <= 50)
			p.Skills[(int) sk] = 20 + Random.Range(0, 11);

		#endregion

		#region Generate Items

		// Each armour piece has a Levels[0]*2 + 50 percent chance. Level 10 gives 70 percent, and
		// from level 25 upward every piece is always given.
		if (Random.Range(0, 100) + 1 <= (p.Levels[0]*2 + 50))
			p.Slots[4] = Items.GetHide(p.Levels[0], p.Levels[0]);
		if (Random.Range(0, 100) + 1 <= (p.Levels[0]*2 + 50))
			p.Slots[0] = Items.GetHead(p.Levels[0], p.Levels[0]);
		if (Random.Range(0, 100) + 1 <= (p.Levels[0]*2 + 50))
			p.Slots[3] = Items.GetBody(p.Levels[0], p.Levels[0]);
		if (Random.Range(0, 100) + 1 <= (p.Levels[0]*2 + 50))
			p.Slots[6] = Items.GetLegs(p.Levels[0], p.Levels[0]);

		#endregion

		#region upStats

		// Spends the Ups points, which were set to the level above. 60 percent of picks go to stat
		// 2 and the rest to a random stat from 0 to 3, which can also be 2. The loop ends only
		// when Ups reaches 0.
		while (p.Ups > 0)
			{
				p.UpStat(Random.Range(0, 100) + 1 <= 60 ? 2 : Random.Range(0, 4));
			}

		#endregion
		// Health is filled to the maximum last, after every stat point has been spent.
		p.Health[0] = p.Health[1];
		return p;
	}

	//генерация ботов
	private void GenerateBots(byte[] counts)
	{
		// Fills each team up to counts[i] fighters, putting Controller.User at its chosen slot and
		// bots at the user's level everywhere else. Size then includes the user.
		for (var i = 0; i < 2; i++)
			{
				for (var j = 0; j < counts[i]; j++)
					{
						if (i == _userTeam && j == _userNum)
							{
								// Controller.User is added by reference, so the battle changes the
								// user's own health, distance and statistics.
								Teams[i].Players.Add(Controller.User);
							}
						else
							{
								Teams[i].Players.Add(GenerateBot(string.Empty, Skill.Heavy, Controller.User.Levels[0]));
							}
					}
				Teams[i].Size = Teams[i].Players.Count;
			}
	}
	#endregion

	#region AttackDamageMethods

	//получаем расчетный урон
	private int GetDamage(int hit, int hand, bool grenade, bool explBullet, Character attacker, Character target)
	{
		// Computes the damage of one blow. hand picks the item: 0 means slot 1, 1 means slot 2 and
		// 2 means slot 5 (grenades), and an empty slot deals 1. The base roll is DamageBase plus 0
		// to DamageRandom - 1. Skill starts as the attacker's skill for the weapon's Skill, raised
		// to Levels[0] - 18 (capped at 18) when that is higher, lowered by the defender's same
		// skill above 20, then clamped to 0..20 as a column of Items.SkillEffTable. Example: level
		// 30 with skill 5 gives 12, and a defender with 24 cuts it to 8.
		var damage = 1;
		var randomDefense = 0f;
		var slot = 2;

		if (hand == 0)
			slot = 1;
		else
			if (hand == 2)
				slot = 5;
		if (attacker.Slots[slot] == null) return damage;
		var weapon = attacker.Slots[slot].Get();
		// The location is marked on the target whenever the attacker has an item in the slot,
		// before any armour is applied.
		target.Hitted[hit] = true;

		damage = weapon.DamageBase + Random.Range(0, weapon.DamageRandom);
		if (damage < 1)
			damage = 1;

		var weaponSkill = (int) weapon.Skill;
		var skill = attacker.Skills[weaponSkill];

		var levelSkill = attacker.Levels[0] - 18;
		if (levelSkill > 18)
			levelSkill = 18;
		if (levelSkill > skill)
			skill = levelSkill;

		var tableNum = weapon.SkillTable;

		//фильтр скиллов
		if (target.Skills[weaponSkill] > 20)
			skill = skill - (target.Skills[weaponSkill] - 20);

		if (skill < 0)
			skill = 0;

		if (skill > 20)
			skill = 20;

		damage = (int) (damage*Items.SkillEffTable[(int) tableNum, skill]);
		// Launcher blows flagged with grenade take the averaged armour branch below. Everything
		// else, thrown grenades included, uses per-location armour for locations 1 and 2 only, so
		// locations 0 and 3 ignore armour. For those two, damage is multiplied by 1 - Defense[hit
		// + 3]/100 and then Defense[hit] is subtracted.
		if (!grenade || weapon.ItemType != It.Launcher)
			{
				if (hit > 0 && hit < 3)
					{
						randomDefense = 1 - target.Defense[hit + 3]/100;
						damage = (int) (damage*randomDefense);
						damage = damage - target.Defense[hit];
					}
			}
		else
			{
				//Если попадание было в корпус, то рассчитываем попадание осколков

				//урон от осколков на корпус
				randomDefense = (target.Defense[3]/100 + target.Defense[4]/100 + target.Defense[5]/100)/3f;
				// This branch ignores the rolled location. It multiplies by the average of the
				// Defense[3..5]/100 terms and then subtracts the mean of Defense[1..3].
				damage = damage - (int) (damage*randomDefense);

				//защита осколков на корпус
				randomDefense = (target.Defense[1] + target.Defense[2] + target.Defense[3])/3f;
				damage = damage - (int) randomDefense;
			}

		if (explBullet)
			{
				// Dividing by Random.Range(0, 6) + 5, a divisor from 5 to 10, leaves an
				// explosive-bullet miss between a fifth and a tenth of the damage.
				damage /= (Random.Range(0, 6) + 5);
			}

		// Every blow deals at least 1, even through full armour.
		if (damage < 1)
			damage = 1;

		return damage;
	}

	private int GetVisible(Character attacker, Character target)
	{
		// Returns the visibility percentage used as the per-shot sighting chance. Distance d
		// scales the net hide by 0.5 + d/20. Net hide is the target's hide plus its team's smoke
		// minus the attacker team's light, floored at 0. The result is 100 minus the rounded
		// product, never below 5. Example: d 10 and net hide 40 give 100 - 40 = 60.
		float visible1 = GetDistance(attacker, target);
		visible1 = 0.5f + (visible1/20);
		var visible2 = ((target.Hide + Grenades.GetHide(target.Team)) - Grenades.GetLight(attacker.Team));

		if (visible2 < 0)
			visible2 = 0;
		var visib = (int) (100 - Mathf.Round((visible2*visible1)));

		if (visib < 5)
			visib = 5;

		return visib;
	}

	/// <summary>
	/// Exp for damage is the target's Power times the fraction of its maximum health removed,
	/// scaled by 1 + Levelexp bonus/10. Example: Power 20, Health[1] 100 and damage 25 give 20 / 4
	/// = 5 before the bonus. Zero damage makes the divisor infinite and the exp 0.
	/// </summary>
	private float GetBattleExp(int damage, Character attacker, Character target)
	{
		var attmod = 1f + (attacker.GetBonus(Bonus.Levelexp)/10);
		var exp = (target.Power/((float) target.Health[1]/damage))*attmod;
		return exp;
	}

	private float GetSkillsExp(Character player)
	{
		// Skill exp is the share of the enemy team's starting TotalHp that this fighter dealt,
		// times the enemy team size and times kills (at least 1). It is clamped to 0.1..1.5,
		// scaled by 1 + Skillexp bonus/10 and rounded to two decimals. Example: 50 damage against
		// 300 TotalHp, with 3 enemies and 2 kills, gives 0.1667 * 3 * 2 = 1.0.
		var team = player.Team == 0 ? 1 : 0;
		var skillmod = 1 + (player.GetBonus(Bonus.Skillexp)/10);
		var exp = (float) player.Damage/Teams[team].TotalHp*Teams[team].Players.Count*((player.Kills > 0) ? player.Kills : 1);
		if (exp < 0.1f)
			exp = 0.1f;
		else
			if (exp > 1.5f)
				exp = 1.5f;

		return Mathf.Round(exp*skillmod*100f)/100f;
	}

	//команды в бой
	private void UpdateTeamsCount()
	{
		// Size becomes the count of living fighters, and EndBattle decides from it. Code that
		// indexes fighters uses Players.Count instead, because dead fighters stay in the list.
		for (var i = 0; i < 2; i++)
			{
				Teams[i].Size = 0;
				foreach (var t in Teams[i].Players)
					{
						if (!t.IsDead)
							{
								Teams[i].Size++;
							}
					}
			}
	}

	//обновляем список врагов для игрока
	private void UpdateUserTargets()
	{
		// Lists only the user's living enemies. Each is tagged with its index in the enemy list,
		// its distance to the user and its Power.
		UserTargets.Clear();
		for (var i = 0; i < Teams[Controller.User.Team == 0 ? 1 : 0].Players.Count; i++)
			{
				var t = Teams[Controller.User.Team == 0 ? 1 : 0].Players[i];
				if (t.IsDead) continue;
				var target = new Target
				{
					Idx = i,
					Description = Str.Get(" " + t.Name + " (" + GetDistance(Controller.User, t) + ") [" + t.Power + "]")
				};
				UserTargets.Add(target);
			}
	}

	//проверяем можно ли шагнуть вперед
	//если у игрока есть шаг вперед, и он свободен, то делаем шаг!
	public bool CheckGo(Character player)
	{
		// True when no enemy that is alive, or that died this round, shares the fighter's current
		// Distance. NextStep checks it before the first step, and Go checks it again after the
		// first step before allowing a second.
		return
			Teams[player.Team == 0 ? 1 : 0].Players.Where(enemye => !enemye.IsDead || (enemye.IsDead && enemye.DeadRound == _battleRound))
			                               .All(enemye => player.Distance != enemye.Distance);
	}

	//бонусы в бою действуют только определенные раунды
	private void ActiveBonuses()
	{
		//бонусы типов (selfheal,mclaud) действует 1-30 раундов
		for (var team = 0; team < 2; team++)
			{
				// The heal is Health[1]/100 * 3 * Selfheal bonus, at least 1 and capped at the
				// maximum. It applies each round while _battleRound is below 30. Example: 200
				// maximum health with a bonus of 2 heals 12 per round.
				foreach (var player in Teams[team].Players)
					{
						//самолечение
						if (_battleRound < 30 && !player.IsDead && player.GetBonus(Bonus.Selfheal) > 0)
							{
								var doLittleHeal = player.Health[1]/100*3*player.GetBonus(Bonus.Selfheal);
								if (doLittleHeal < 1)
									doLittleHeal = 1;
								player.Health[0] += doLittleHeal;
								if (player.Health[0] > player.Health[1])
									player.Health[0] = player.Health[1];
							}
						//mclaud
						if (_battleRound == 1 && player.IsDead && Random.Range(0, 11) < player.GetBonus(Bonus.Mclaud))
							{
								// In round 1 only, a dead fighter comes back with 1 health. The
								// chance is the Mclaud bonus out of 11, since Random.Range(0, 11)
								// gives 0 to 10, so a bonus of 11 or more always succeeds. The
								// Mclaud flag makes WriteLog print the survival line instead of a
								// death line.
								player.IsDead = false;
								player.DeadRound = 0;
								player.Mclaud = true;
								player.Health[0] = 1;
							}
					}
			}
	}

	//AI бота
	private void RunBotAi()
	{
		// Sets aim, movement, targets, grenade use and the advance intent for every fighter except
		// the user. inDistance is shared across hands and fighters and is cleared before each
		// hand.
		var inDistance = new List<int>();
		for (var team = 0; team < 2; team++)
			{
				foreach (var player in Teams[team].Players)
					{
						if (_userTeam == team && _userNum == player.Num)
							{
								continue;
							}

						//бот целится случайно
						player.Shoot[0] = Random.Range(0, 3);
						player.Shoot[1] = Random.Range(0, 3);
						player.Move = Random.Range(0, 3);

						var enemyTeam = team == 0 ? 1 : 0;

						//расчитываем противника на которого наводим
						for (var hand = 0; hand < 2; hand++)
							{
								// Each hand prefers a random living enemy strictly inside the
								// weapon's range. If there is none, it picks any living enemy at
								// random.
								if (player.Slots[hand + 1] == null) continue;
								inDistance.Clear();
								for (var s = 0; s < Teams[enemyTeam].Players.Count; s++)
									{
										var t = Teams[enemyTeam].Players[s];
										if (t.IsDead) continue;
										if (player.Slots[hand + 1].Get().WeapRange > GetDistance(player, t))
											{
												inDistance.Add(s);
											}
									}
								if (inDistance.Count != 0)
									player.Target[hand] = inDistance[Random.Range(0, inDistance.Count)];
								else
									{
										player.Target[hand] = Random.Range(0, Teams[enemyTeam].Players.Count);
										for (var s = 0; s < Teams[enemyTeam].Players.Count; s++)
											{
												var t = Teams[enemyTeam].Players[s];
												if (t.IsDead) continue;
												inDistance.Add(s);
											}
										player.Target[hand] = inDistance[Random.Range(0, inDistance.Count)];
									}
							}

						//если у бота есть граната в слоте
						if (player.Slots[5] != null && player.Slots[5].Get().ItemType == It.Grenade)
							{
								//количество противников куда надо бросить 1-3
								var countHits = Random.Range(0, 3) + 1;
								//1 для гранат с эффектом
								if (player.Slots[5].Get().Grenade.Effect != Effect.None) countHits = 1;
								//текущая дистанция от бота
								var actualDistance = player.Distance;
								//текущая цель в которую кидать
								var enemys = 0;
								//счетчик противников
								var enemyCount = 0;
								//в команде боты
								if (team == 0)
									{
										// Scans distances from the bot's position toward the
										// enemy, up to the grenade's range: upward for team 0 and
										// downward for team 1. enemyCount keeps growing across
										// distances, so once the running count reaches countHits
										// the bot throws at the last enemy found. Later distances
										// can move the target further out. Example: with countHits
										// 2 and enemies at 3 and 5, the throw is aimed at the
										// enemy at 5.
										var lastDistance = actualDistance + player.Slots[5].Get().WeapRange;
										for (var i = actualDistance; i <= lastDistance; i++)
											{
												for (var t = 0; t < Teams[enemyTeam].Players.Count; t++)
													{
														var t2 = Teams[enemyTeam].Players[t];
														if (t2.IsDead) continue;
														if (t2.Distance != i) continue;
														enemyCount++;
														enemys = t;
													}
												if (enemyCount >= countHits)
													{
														player.UseGrenade = true;
														player.Target[0] = enemys;
													}
											}
									}
								else
									{
										var lastDistance = actualDistance - player.Slots[5].Get().WeapRange;
										for (var i = actualDistance; i >= lastDistance; i--)
											{
												for (var t = 0; t < Teams[enemyTeam].Players.Count; t++)
													{
														var t2 = Teams[enemyTeam].Players[t];
														if (t2.IsDead) continue;
														if (t2.Distance != i) continue;
														enemyCount++;
														enemys = t;
													}
												if (enemyCount >= countHits)
													{
														player.UseGrenade = true;
														player.Target[0] = enemys;
													}
											}
									}
							}

						//Если оценка по сравнению сил в бою
						//количество противников и их дистанция
						var inRange = 0;
						// The bot advances when living enemies within its slot 2 weapon's range do
						// not outnumber those beyond it. Example: 2 in range and 3 beyond sets
						// WannaGo, while 3 and 2 does not. With no living enemies, 0 <= 0 also
						// sets it.
						var outOfRange = 0;
						foreach (var enemyePlayer in Teams[enemyTeam].Players.Where(enemyePlayer => !enemyePlayer.IsDead))
							{
								if (player.Slots[2].Get().WeapRange >= GetDistance(player, enemyePlayer))
									inRange++;
								else
									outOfRange++;
							}
						player.WannaGo = (inRange <= outOfRange);
					}
			}
	}
	#endregion

	//получаем дистанцию
	private int GetDistance(Character attacker, Character target)
	{
		// Absolute gap between two positions on the line; for example, -3 and 2 are 5 apart.
		return attacker.Distance >= target.Distance ? attacker.Distance - target.Distance : target.Distance - attacker.Distance;
	}

	#region WriteStrings

	//приветственная строка для команд
	private void WriteGreeting()
	{
		// Replaces the whole log with the opening line, listing red team 0 and then blue team 1,
		// each fighter as Name[level].
		_sb.Length = 0;
		_sb.Append("Начался бой <color=red>");
		for (var i = 0; i < Teams[0].Players.Count; i++)
			{
				if (i != 0) _sb.Append(", ");
				_sb.Append(Teams[0].Players[i].Name);
				_sb.Append("[");
				_sb.Append(Teams[0].Players[i].Levels[0]);
				_sb.Append("]");
			}
		_sb.Append("</color>");
		_sb.Append(" vs <color=blue>");
		for (var i = 0; i < Teams[1].Players.Count; i++)
			{
				if (i != 0) _sb.Append(", ");
				_sb.Append(Teams[1].Players[i].Name);
				_sb.Append("[");
				_sb.Append(Teams[1].Players[i].Levels[0]);
				_sb.Append("]");
			}
		_sb.Append("</color>");
		SurfaceBattle = _sb.ToString();
	}

	//получаем строку попагания
	private string GetHitString(int hit)
	{
		// Picks a random wording for a hit location: 0 is the head, 1 the body, 2 the legs, and 3
		// the locations WriteLog shows in red. Any other value returns "Error".
		switch (hit)
			{
				case 0:
						switch (Random.Range(0, 3))
							{
								case 0:
										return "в голову";
								case 1:
										return "в репу";
								case 2:
										return "в лоб";
							}
						break;
				case 1:
						switch (Random.Range(0, 5))
							{
								case 0:
										return "в корпус";
								case 1:
										return "в плечо";
								case 2:
										return "в грудь";
								case 3:
										return "в зад";
								case 4:
										return "в живот";
							}
						break;
				case 2:
						switch (Random.Range(0, 2))
							{
								case 0:
										return "в ногу";
								case 1:
										return "по ногам";
							}
						break;
				case 3:
						switch (Random.Range(0, 4))
							{
								case 0:
										return "в висок";
								case 1:
										return "в ухо";
								case 2:
										return "в шею";
								case 3:
										return "в пах";
							}
						break;
			}
		return "Error";
	}

	//передвижение игрока
	private string GetMoveString(Character player)
	{
		//его сместили влево
		if (player.Sex == Sex.Male)
			{
				// Describes Move 0 (left), 1 (staying in place) and 2 (right) in a random wording
				// that matches the fighter's sex. Any other move value, or a sex that is neither,
				// returns "Error".
				switch (player.Move)
					{
						case 0:
								switch (Random.Range(0, 5))
									{
										case 0:
												return "отпрыгнул влево";
										case 1:
												return "отошел влево";
										case 2:
												return "неспеша отошел влево";
										case 3:
												return "отбежал влево";
										case 4:
												return "отскочил влево";
									}
								break;
						case 1:
								switch (Random.Range(0, 5))
									{
										case 0:
												return "присел на месте, целясь";
										case 1:
												return "замер на месте";
										case 2:
												return "стоял как вкопанный";
										case 3:
												return "остался стоять на месте";
										case 4:
												return "замер, как мишень";
									}
								break;
						case 2:
								switch (Random.Range(0, 5))
									{
										case 0:
												return "отпрыгнул вправо";
										case 1:
												return "отошел вправо";
										case 2:
												return "неспеша отошел вправо";
										case 3:
												return "отбежал вправо";
										case 4:
												return "отскочил вправо";
									}
								break;
					}
			}
		if (player.Sex == Sex.Female)
			{
				switch (player.Move)
					{
						case 0:
								switch (Random.Range(0, 5))
									{
										case 0:
												return "отпрыгнула влево";
										case 1:
												return "отошла влево";
										case 2:
												return "неспеша отошла влево";
										case 3:
												return "отбежала влево";
										case 4:
												return "отскочила влево";
									}
								break;
						case 1:
								switch (Random.Range(0, 6))
									{
										case 0:
												return "присела на месте, целясь";
										case 1:
												return "замерла на месте";
										case 2:
												return "стояла как вкопанный";
										case 3:
												return "осталась стоять на месте";
										case 4:
												return "замерла, как мишень";
										case 5:
												return "посмотрелась в зеркало и осталась стоять";
									}
								break;
						case 2:
								switch (Random.Range(0, 5))
									{
										case 0:
												return "отпрыгнула вправо";
										case 1:
												return "отошла вправо";
										case 2:
												return "неспеша отошла вправо";
										case 3:
												return "отбежала вправо";
										case 4:
												return "отскочила вправо";
									}
								break;
					}
			}
		return "Error";
	}

	//строка для рук (куда целил)
	private string GetShootString(int hand, Character player)
	{
		// Describes where a hand aimed: Shoot 0 is left, 1 is straight and 2 is right, each with a
		// random verb in the fighter's gender form. The side aims add an optional lead phrase and
		// one of two side words. A sex that is neither, or another Shoot value, leaves an empty
		// string.
		var msg = string.Empty;
		if (player.Sex == Sex.Male)
			{
				switch (player.Shoot[hand])
					{
						case 0:
								switch (Random.Range(0, 4))
									{
										case 0:
												msg = "стрелял";
												break;
										case 1:
												msg = "целился";
												break;
										case 2:
												msg = "палил";
												break;
										case 3:
												msg = "метил";
												break;
									}
								if (Random.Range(0, 2) == 1)
									{
										msg += " с упреждением";
									}
								if (Random.Range(0, 2) == 1)
									{
										msg += " влево";
									}
								else
									{
										msg += " левее";
									}
								break;
						case 1:
								switch (Random.Range(0, 4))
									{
										case 0:
												msg = "стрелял во врага";
												break;
										case 1:
												msg = "палил перед собой";
												break;
										case 2:
												msg = "метил прямо в лоб";
												break;
										case 3:
												msg = "стрелял прямо";
												break;
									}
								break;
						case 2:
								switch (Random.Range(0, 4))
									{
										case 0:
												msg = "стрелял";
												break;
										case 1:
												msg = "целился";
												break;
										case 2:
												msg = "палил";
												break;
										case 3:
												msg = "метил";
												break;
									}
								if (Random.Range(0, 2) == 1)
									{
										msg += " с упреждением";
									}
								if (Random.Range(0, 2) == 1)
									{
										msg += " вправо";
									}
								else
									{
										msg += " правее";
									}
								break;
					}
			}
		else
			if (player.Sex == Sex.Female)
				{
					switch (player.Shoot[hand])
						{
							case 0:
									switch (Random.Range(0, 4))
										{
											case 0:
													msg = "стреляла";
													break;
											case 1:
													msg = "целилась";
													break;
											case 2:
													msg = "палила";
													break;
											case 3:
													msg = "метила";
													break;
										}
									if (Random.Range(0, 2) == 1)
										{
											msg += " с упреждением";
										}
									if (Random.Range(0, 2) == 1)
										{
											msg += " влево";
										}
									else
										{
											msg += " левее";
										}
									break;
							case 1:
									switch (Random.Range(0, 4))
										{
											case 0:
													msg = "стреляла во врага";
													break;
											case 1:
													msg = "палила перед собой";
													break;
											case 2:
													msg = "метила прямо в лоб";
													break;
											case 3:
													msg = "стреляла прямо";
													break;
										}
									break;
							case 2:
									switch (Random.Range(0, 4))
										{
											case 0:
													msg = "стреляла";
													break;
											case 1:
													msg = "целилась";
													break;
											case 2:
													msg = "палила";
													break;
											case 3:
													msg = "метила";
													break;
										}
									if (Random.Range(0, 2) == 1)
										{
											msg += " с упреждением";
										}
									if (Random.Range(0, 2) == 1)
										{
											msg += " вправо";
										}
									else
										{
											msg += " правее";
										}
									break;
						}
				}
		return msg;
	}

	//логи боя
	private void WriteLog()
	{
		//строки игроков
		for (var t = 0; t < 2; t++)
			{
				// Writes this round's lines, each prepended to SurfaceBattle, so within a round
				// the last line written ends up on top. The user's name is wrapped in maroon
				// wherever it appears. Sleeping fighters and those dead before this round get no
				// action lines.
				foreach (var e in Teams[t].Players)
					{
						_sb.Length = 0;
						//если игрок спит - пропускаем
						if (e.Sleep)
							continue;

						if (e.IsDead && (!e.IsDead || e.DeadRound != _battleRound))
							continue;

						var en = t == 0 ? 1 : 0;//номер противоположной команды
						//если бросал гранату
						//гранаты
						if (e.GrenadeUsed)
							{
								// Smoke and light grenades first put an extra line into _sb. The
								// explosion line is appended to the same builder, so both are
								// prepended together. For other grenades the builder was already
								// cleared at the top of the loop.
								if (e.Grenade.Effect == Effect.Hide)
									{
										_sb.Length = 0;
										_sb.Append("#");
										_sb.Append(_battleRound);
										_sb.Append(" : <b>");
										if (t == _userTeam && e.Num == _userNum)
											{
												_sb.Append("<color=maroon>");
												_sb.Append(e.Name);
												_sb.Append("</color>");
											}
										else
											{
												_sb.Append(e.Name);
											}
										_sb.Append("</b> закрывает свою команду дымовой завесой\n");
									}
								if (e.Grenade.Effect == Effect.Light)
									{
										_sb.Length = 0;
										_sb.Append("#");
										_sb.Append(_battleRound);
										_sb.Append(" : <b>");
										if (t == _userTeam && e.Num == _userNum)
											{
												_sb.Append("<color=maroon>");
												_sb.Append(e.Name);
												_sb.Append("</color>");
											}
										else
											{
												_sb.Append(e.Name);
											}
										_sb.Append("</b>  запустил осветительную ракету\n");
									}
								_sb.Append("#");
								_sb.Append(_battleRound);
								_sb.Append(" : ");
								// Hits[0] was set by UseGrenade: 0 means the blast caught nobody
								// or the target was out of range. Otherwise every fighter of
								// either team with nonzero round damage in entry 0 is listed, the
								// thrower's own team included.
								if (e.Hits[0] == 0)
									{
										_sb.Append("Взрыв от гранаты <b>");
										if (t == _userTeam && e.Num == _userNum)
											{
												_sb.Append("<color=maroon>");
												_sb.Append(e.Name);
												_sb.Append("</color>");
											}
										else
											{
												_sb.Append(e.Name);
											}
										_sb.Append("</b> никого не задел.");
									}
								else
									{
										_sb.Append("<b>");
										if (t == _userTeam && e.Num == _userNum)
											{
												_sb.Append("<color=maroon>");
												_sb.Append(e.Name);
												_sb.Append("</color>");
											}
										else
											{
												_sb.Append(e.Name);
											}
										_sb.Append("</b> взорвал");
										if (e.Sex == Sex.Female)
											_sb.Append("а");
										_sb.Append(" ");
										_sb.Append(e.Grenade.Name);
										_sb.Append(" : ");
										var isFirst = true;
										for (var team = 0; team < 2; team++)
											{
												for (var i = 0; i < Teams[team].Players.Count; i++)
													{
														if (e.GetRoundDamage(0, team, i) != 0)
															{
																if (!isFirst)
																	_sb.Append(", ");
																else
																	isFirst = false;
																if (team == _userTeam && i == _userNum)
																	{
																		_sb.Append("<color=maroon>");
																		_sb.Append(Teams[team].Players[i].Name);
																		_sb.Append("</color>");
																	}
																else
																	{
																		_sb.Append(Teams[team].Players[i].Name);
																	}
																_sb.Append("<color=red> -");
																_sb.Append(e.GetRoundDamage(0, team, i));
																_sb.Append("</color></b>");
															}
													}
											}
									}
								SurfaceBattle = _sb + "\n" + SurfaceBattle;
							}
						else
							{
								// Each equipped hand gets its own line according to its item type;
								// any other type adds nothing.
								for (var i = 0; i < 2; i++)
									{
										if (e.Slots[i + 1] != null)
											{
												var target = e.Target[i];
												switch (e.Slots[i + 1].Get().ItemType)
													{
														case It.Weapon:
																_sb.Length = 0;
																_sb.Append("#");
																_sb.Append(_battleRound);
																_sb.Append(" : <b>");
																if (e.Team == _userTeam && e.Num == _userNum)
																	{
																		_sb.Append("<color=maroon>");
																		_sb.Append(e.Name);
																		_sb.Append("</color>");
																	}
																else
																	{
																		_sb.Append(e.Name);
																	}
																_sb.Append("</b>");
																_sb.Append(" ");
																_sb.Append(GetShootString(i, e));
																// There are three outcomes. A hit lists the count,
																// the target's move, the weapon name, the location
																// breakdown and this hand's damage. A miss where the
																// aim differed from the target's move is told as the
																// target moving away. The third is a miss despite a
																// matching aim.
																if (e.Hits[i] != 0)
																	{
																		_sb.Append(" и ");
																		switch (Random.Range(0, 3))
																			{
																				case 0:
																						_sb.Append("попал");
																						break;
																				case 1:
																						_sb.Append("залепил");
																						break;
																				case 2:
																						_sb.Append("зарядил");
																						break;
																			}
																		if (e.Sex == Sex.Female)
																			_sb.Append("а");
																		// The hit count is printed only for weapons whose
																		// Shoots is not 1.
																		if (e.Slots[i + 1].Get().Shoots != 1)
																			{
																				_sb.Append(" ");
																				_sb.Append(e.Hits[i]);
																				_sb.Append(" раз");
																			}
																		_sb.Append(" в <b>");
																		if (en == _userTeam && target == _userNum)
																			{
																				_sb.Append("<color=maroon>");
																				_sb.Append(Teams[en].Players[target].Name);
																				_sb.Append("</color>");
																			}
																		else
																			{
																				_sb.Append(Teams[en].Players[target].Name);
																			}
																		_sb.Append("</b>");
																		_sb.Append((Teams[en].Players[target].Sex == Sex.Male) ? ", который " : ", которая ");
																		_sb.Append(GetMoveString(Teams[en].Players[target]));
																		_sb.Append(" (");
																		_sb.Append(e.Slots[i + 1].Get().Name);
																		_sb.Append(", ");
																		// A single-shot weapon names only the first location
																		// that has a bullet, checked from 0 to 3. Multi-shot
																		// weapons list the count and location for each
																		// nonzero entry, separated by commas, with location
																		// 3 in red.
																		if (e.Slots[i + 1].Get().Shoots == 1)
																			{
																				if (e.GetBullets(i, 0) != 0)
																					{
																						_sb.Append(GetHitString(0));
																					}
																				else
																					if (e.GetBullets(i, 1) != 0)
																						{
																							_sb.Append(GetHitString(1));
																						}
																					else
																						if (e.GetBullets(i, 2) != 0)
																							{
																								_sb.Append(GetHitString(2));
																							}
																						else
																							if (e.GetBullets(i, 3) != 0)
																								{
																									_sb.Append("<color=red>");
																									_sb.Append(GetHitString(3));
																									_sb.Append("</color>");
																								}
																			}
																		else
																			{
																				if (e.GetBullets(i, 0) != 0)
																					{
																						_sb.Append(e.GetBullets(i, 0));
																						_sb.Append(" ");
																						_sb.Append(GetHitString(0));
																					}
																				if (e.GetBullets(i, 1) != 0 && e.GetBullets(i, 0) != 0)
																					{
																						_sb.Append(", ");
																					}
																				if (e.GetBullets(i, 1) != 0)
																					{
																						_sb.Append(e.GetBullets(i, 1));
																						_sb.Append(" ");
																						_sb.Append(GetHitString(1));
																					}
																				if (e.GetBullets(i, 2) != 0)
																					{
																						if (e.GetBullets(i, 1) != 0 || e.GetBullets(i, 0) != 0)
																							{
																								_sb.Append(", ");
																							}
																					}
																				if (e.GetBullets(i, 2) != 0)
																					{
																						_sb.Append(e.GetBullets(i, 2));
																						_sb.Append(" ");
																						_sb.Append(GetHitString(2));
																					}
																				if (e.GetBullets(i, 3) != 0)
																					{
																						if (e.GetBullets(i, 2) != 0 || e.GetBullets(i, 1) != 0 || e.GetBullets(i, 0) != 0)
																							{
																								_sb.Append(", ");
																							}
																					}
																				if (e.GetBullets(i, 3) != 0)
																					{
																						_sb.Append("<color=red>");
																						_sb.Append(e.GetBullets(i, 3));
																						_sb.Append("</color> ");
																						_sb.Append(GetHitString(3));
																					}
																			}
																		_sb.Append(") : <color=red><b>-");
																		// Reads the same round-damage entry that UseWeapon
																		// stored, at team index 0 under the target's index.
																		// This is the rolled damage before clamping to the
																		// remaining health.
																		_sb.Append(e.GetRoundDamage(i, 0, target));
																		_sb.Append("</b></color>");
																	}
																else if (e.Shoot[i] != Teams[en].Players[target].Move)
																	{
																		_sb.Append(", но <b>");
																		if (en == _userTeam && target == _userNum)
																			{
																				_sb.Append("<color=maroon>");
																				_sb.Append(Teams[en].Players[target].Name);
																				_sb.Append("</color>");
																			}
																		else
																			{
																				_sb.Append(Teams[en].Players[target].Name);
																			}
																		_sb.Append("</b> ");
																		_sb.Append(GetMoveString(Teams[en].Players[target]));
																	}
																else
																	{
																		_sb.Append(" и не попал");
																		if (e.Sex == Sex.Female)
																			_sb.Append("а");
																		_sb.Append(", хотя <b>");
																		if (en == _userTeam && target == _userNum)
																			{
																				_sb.Append("<color=maroon>");
																				_sb.Append(Teams[en].Players[target].Name);
																				_sb.Append("</color>");
																			}
																		else
																			{
																				_sb.Append(Teams[en].Players[target].Name);
																			}
																		_sb.Append("</b> ");
																		_sb.Append(GetMoveString(Teams[en].Players[target]));
																	}
																_sb.Append("\n");
																SurfaceBattle = _sb + SurfaceBattle;
																break;
														case It.Launcher:
															{
																_sb.Length = 0;
																_sb.Append("#");
																_sb.Append(_battleRound);
																_sb.Append(" : ");
																// Hits[i] is the launcher's any-hit flag. When it is
																// set, every fighter with nonzero round damage from
																// this hand is listed, allies included.
																if (e.Hits[i] == 0)
																	{
																		_sb.Append("Снаряд, выпущенный <b>");
																		if (t == _userTeam && e.Num == _userNum)
																			{
																				_sb.Append("<color=maroon>");
																				_sb.Append(e.Name);
																				_sb.Append("</color>");
																			}
																		else
																			{
																				_sb.Append(e.Name);
																			}
																		_sb.Append("</b> никого не задел.");
																	}
																else
																	{
																		_sb.Append("<b>");
																		if (t == _userTeam && e.Num == _userNum)
																			{
																				_sb.Append("<color=maroon>");
																				_sb.Append(e.Name);
																				_sb.Append("</color>");
																			}
																		else
																			{
																				_sb.Append(e.Name);
																			}
																		_sb.Append("</b> ");
																		_sb.Append(GetShootString(i, e) + " и ");
																		switch (Random.Range(0, 3))
																			{
																				case 0:
																						_sb.Append("попал");
																						break;
																				case 1:
																						_sb.Append("залепил");
																						break;
																				case 2:
																						_sb.Append("зарядил");
																						break;
																			}
																		if (e.Sex == Sex.Female)
																			_sb.Append("а");
																		_sb.Append(" в : ");
																		var isFirst = true;
																		for (var team = 0; team < 2; team++)
																			{
																				for (var t2 = 0; t2 < Teams[team].Players.Count; t2++)
																					{
																						if (e.GetRoundDamage(i, team, t2) != 0)
																							{
																								if (!isFirst)
																									_sb.Append(", ");
																								if (isFirst)
																									isFirst = false;
																								_sb.Append("<b>");
																								if (team == _userTeam && t2 == _userNum)
																									{
																										_sb.Append("<color=maroon>");
																										_sb.Append(Teams[team].Players[t2].Name);
																										_sb.Append("</color>");
																									}
																								else
																									{
																										_sb.Append(Teams[team].Players[t2].Name);
																									}
																								_sb.Append("<color=red> -");
																								_sb.Append(e.GetRoundDamage(i, team, t2));
																								_sb.Append("</color></b>");
																							}
																					}
																			}
																	}
																_sb.Append("\n");
																SurfaceBattle = _sb + SurfaceBattle;
															}
															break;
													}
											}
									}
							}

						// One line per step that Go took, so a double step prints the same line
						// twice.
						if (e.Gone[0])
							{
								_sb.Length = 0;
								_sb.Append("#");
								_sb.Append(_battleRound);
								_sb.Append(" : <b>");
								if (t == _userTeam && e.Num == _userNum)
									{
										_sb.Append("<color=maroon>");
										_sb.Append(e.Name);
										_sb.Append("</color>");
									}
								else
									{
										_sb.Append(e.Name);
									}
								_sb.Append("</b> подходит ближе.\n");
								SurfaceBattle = _sb + SurfaceBattle;
							}
						if (e.Gone[1])
							{
								_sb.Length = 0;
								_sb.Append("#");
								_sb.Append(_battleRound);
								_sb.Append(" : <b>");
								if (t == _userTeam && e.Num == _userNum)
									{
										_sb.Append("<color=maroon>");
										_sb.Append(e.Name);
										_sb.Append("</color>");
									}
								else
									{
										_sb.Append(e.Name);
									}
								_sb.Append("</b> подходит ближе.\n");
								SurfaceBattle = _sb + SurfaceBattle;
							}
					}
			}

		//строки смерти игроков
		for (var i = 0; i < 2; i++)
			{
				foreach (var e in Teams[i].Players)
					{
						// Death lines cover only fighters killed this round, and a non-empty
						// DieMessage is quoted after the name. In round 1, fighters brought back
						// by ActiveBonuses get a survival line instead.
						if (e.IsDead && e.DeadRound == _battleRound)
							{
								_sb.Length = 0;
								_sb.Append("<color=green>Two shots in the head, now <b>");
								if (i == _userTeam && e.Num == _userNum)
									{
										_sb.Append("<color=maroon>");
										_sb.Append(e.Name);
										_sb.Append("</color>");
									}
								else
									{
										_sb.Append(e.Name);
									}
								_sb.Append("</b> is dead!");
								if (e.DieMessage != string.Empty)
									{
										_sb.Append(" (");
										_sb.Append(e.Name);
										_sb.Append(": ");
										_sb.Append(e.DieMessage);
										_sb.Append(")");
									}
								_sb.Append("</color>\n");
								SurfaceBattle = _sb + SurfaceBattle;
							}
						if (_battleRound == 1 && e.Mclaud)
							{
								_sb.Length = 0;
								_sb.Append("<color=blue><b>");
								_sb.Append(e.Name);
								_sb.Append("</b> остался жив!\n");
								SurfaceBattle = _sb + SurfaceBattle;
							}
					}
			}

		//строка конца боя - выигрыш\проигрыш
		if (BattleEnd)
			{
				// After the final round the winner line is written, followed by a summary per
				// fighter. Each summary shows total damage, BattleExp truncated to int for the
				// winning team only (0 otherwise, a draw included) and GetSkillsExp. Because the
				// summaries are prepended later, they appear above the winner line, with the last
				// fighter of team 1 on top.
				_sb.Length = 0;
				_sb.Append("<b><color=maroon>Бой окончен. ");
				switch (_winner)
					{
						case -1:
								_sb.Append("Ничья. Победила дружба :)");
								break;
						case 0:
								_sb.Append("Победила красная команда, поздравляем!");
								break;
						case 1:
								_sb.Append("Победила синяя команда, поздравляем!");
								break;
					}
				_sb.Append("</color></b>\n");
				SurfaceBattle = _sb + SurfaceBattle;

				for (var i = 0; i < 2; i++)
					{
						foreach (var e in Teams[i].Players)
							{
								_sb.Length = 0;
								_sb.Append("<color=grey>");
								if (i == _userTeam && e.Num == _userNum)
									{
										_sb.Append("<color=maroon>");
										_sb.Append(e.Name);
										_sb.Append("</color>");
									}
								else
									{
										_sb.Append(e.Name);
									}
								_sb.Append(" за нанесенные повреждения в </color><color=green>");
								_sb.Append(e.Damage);
								_sb.Append("</color><color=grey> HP получает </color><color=green>");
								_sb.Append(i == _winner ? ((int) e.BattleExp) : 0);
								_sb.Append("</color><color=grey> опыта и </color><color=green>");
								_sb.Append(GetSkillsExp(e));
								_sb.Append("</color><color=grey> владений </color>");
								_sb.Append("\n");
								SurfaceBattle = _sb + SurfaceBattle;
							}
					}
			}
	}

	//информация о командах
	private void ShowTeams()
	{
		// Rebuilds each team's roster from living fighters only. Each entry shows name and level,
		// health, distance and visibility as seen from Controller.User, Power, and damage with
		// kills in bold. Every equipped item follows in slot order 2, 1, 5, 0, 3, 4, 6. The user's
		// target list is refreshed at the end.
		for (var i = 0; i < 2; i++)
			{
				_sb.Length = 0;
				_sb.Append("<color=#003300ff>");
				foreach (var e in Teams[i].Players)
					{
						if (e.IsDead) continue;
						_sb.Append("<b>");
						_sb.Append(e.Name);
						_sb.Append("</b>");
						_sb.Append("[");
						_sb.Append(e.Levels[0]);
						_sb.Append("]\n");
						_sb.Append(" - HP: ");
						_sb.Append(e.Health[0]);
						_sb.Append("/");
						_sb.Append(e.Health[1]);
						_sb.Append("\n - расстояние: ");
						_sb.Append(GetDistance(Controller.User, e));
						_sb.Append("\n - мощность: ");
						_sb.Append(e.Power);
						_sb.Append("\n - урон: ");
						_sb.Append(e.Damage);
						_sb.Append(" (<b>");
						_sb.Append(e.Kills);
						_sb.Append("</b>)\n - видимость: ");
						_sb.Append(GetVisible(Controller.User, e));
						_sb.Append("%\n");

						if (e.Slots[2] != null)
							{
								_sb.Append(" • ");
								_sb.Append(e.Slots[2].Get().Name);
								_sb.Append("\n");
							}
						if (e.Slots[1] != null)
							{
								_sb.Append(" • ");
								_sb.Append(e.Slots[1].Get().Name);
								_sb.Append("\n");
							}
						if (e.Slots[5] != null)
							{
								_sb.Append(" • ");
								_sb.Append(e.Slots[5].Get().Name);
								_sb.Append("\n");
							}
						if (e.Slots[0] != null)
							{
								_sb.Append(" • ");
								_sb.Append(e.Slots[0].Get().Name);
								_sb.Append("\n");
							}
						if (e.Slots[3] != null)
							{
								_sb.Append(" • ");
								_sb.Append(e.Slots[3].Get().Name);
								_sb.Append("\n");
							}
						if (e.Slots[4] != null)
							{
								_sb.Append(" • ");
								_sb.Append(e.Slots[4].Get().Name);
								_sb.Append("\n");
							}
						if (e.Slots[6] != null)
							{
								_sb.Append(" • ");
								_sb.Append(e.Slots[6].Get().Name);
								_sb.Append("\n");
							}
					}
				_sb.Append("</color>");
				SurfaceTeam[i] = _sb.ToString();
			}
		UpdateUserTargets();
	}
	#endregion
}
