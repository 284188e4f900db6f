/*
 * Resolves a combination of two special jewels, or a single rainbow, into one board effect chosen
 * from the jewels' hyperCategory bits. Process runs once per event, takes the event off the stage,
 * and detaches lhs and rhs from any pending match sequence. Each branch then records an
 * achievement capture and a history entry, plays a sound and ORs flags into breakHyperTurn. It
 * then either bangs holds directly or starts a coroutine on the stage that sends trails and bangs
 * over time. The coroutines and the break trails raise _stage.hyperBangCount and Jewel.readyCount
 * when they start and lower them when they finish, so both counters stay raised while any of those
 * effects is still running. The _rainbowRainbow field is set in Process and read later by the
 * trail callbacks.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using static EZAnimation;

// 하이퍼 조각들 조합 폭파 효과
public partial class Stage : MonoBehaviour
{
    public partial class HyperCombination : IEvent
    {
        public void Process(Stage s)
        {
            // Kept in a field because the coroutines and animation callbacks started below run
            // after Process has returned and reach the stage through it.
            _stage = s;

            // The event takes itself off the stage before doing anything else; the effects it
            // starts keep running on their own after Process returns.
            s.Remove(this);

            List<Sequence> sequences = _stage.judge.setOfSequences;

            // A sequence whose joint is one of the combined jewels drops that jewel, so the jewel
            // is handled by this combination rather than by that sequence; lhs is tested first in
            // each sequence.
            foreach (var iter in sequences)
            {
                if (iter.joint == lhs)
                {
                    iter.Remove(lhs);
                }
                else if (rhs && iter.joint == rhs)
                {
                    iter.Remove(rhs);
                }
            }

            // Reset on every run; only the rainbow-and-rainbow branch sets it to true, and the
            // trail callbacks read it to decide whether to play their own break sound.
            _rainbowRainbow = false;

            // 캐릭터 기뻐함
            if (GameUIControl.instance)
            {
                GameUIControl.instance.background.ShowAnimationHappy();
            }

            // Unity's truth test on rhs is false when it is null or destroyed; that case is
            // treated as a lone rainbow in the final else.
            if (rhs)
            {
                // Rainbow 7
                if (lhs.hyperCategory == HyperCategory.I && rhs.hyperCategory == HyperCategory.I)
                {
                    // 업적 : 콤비네이션
                    if (Scoreboard.instance.missionType == MissionType.HyperClear)
                    {
                        int hc = (int)HyperCategory.CombII;
                        // Capture is reached only when Achieve accepts the code; slot 0 records
                        // lhs and slot 1 records rhs, each with its own hold, category and
                        // hyperCategory.
                        if (Scoreboard.instance.Achieve(hc))
                        {
                            Scoreboard.instance.Capture(lhs.basehold, (int)lhs.category, 0, (int)lhs.hyperCategory, hc);
                            Scoreboard.instance.Capture(rhs.basehold, (int)rhs.category, 1, (int)rhs.hyperCategory, hc);
                        }
                    }

                    // The history entry is added whether or not the mission is HyperClear.
                    _stage._history.AddHistory(HyperCategory.CombII);

                    _rainbowRainbow = true;
                    // Both holds are passed so the coroutine can mark both jewels, sweep trails
                    // over the whole board, and bang the pair last.
                    _stage.StartCoroutine(_BreakAllJewels(lhs.basehold, rhs.basehold));

                    Speaker.instance.Play(SoundTags.IG_FX_HYPER_COMBI_RAINBOW_RAINBOW);

                    // ORed rather than assigned, so flags added by other effects in the same turn
                    // are kept.
                    _stage.breakHyperTurn |= HyperCategory.CombII;
                }
                // Stripe 5+ Rainbow 1
                else if (lhs.hyperCategory == HyperCategory.I || rhs.hyperCategory == HyperCategory.I)
                {
                    int selectRowbowHyperCategory = 0;
                    // The code stays 0 when the partner is an ordinary jewel, so the achievement
                    // check and history below then receive 0.
                    if(lhs.IsHyper && rhs.IsHyper)
                    {
                        selectRowbowHyperCategory = (int)lhs.hyperCategory | (int)rhs.hyperCategory | (int)HyperCategory.Comb; 
                    }

                    // Keeps bits 3 to 15 and clears the rest; for example 0x0015 & 0xFFF8 gives
                    // 0x0010.
                    selectRowbowHyperCategory &= 0xFFF8; // mask 삭제(hyper조각종류 제거)
                    // 업적 : 콤비네이션, 마스크 제거
                    if (Scoreboard.instance.missionType == MissionType.HyperClear)
                    {
                        int hc = selectRowbowHyperCategory;
                        if (Scoreboard.instance.Achieve(hc))
                        {
                            Scoreboard.instance.Capture(lhs.basehold, (int)lhs.category, 0, (int)lhs.hyperCategory, hc);
                            Scoreboard.instance.Capture(rhs.basehold, (int)rhs.category, 1, (int)rhs.hyperCategory, hc);
                        }
                    }

                    _stage._history.AddHistory((HyperCategory)selectRowbowHyperCategory);

                    // Both being rainbows was handled by the first branch, so exactly one side
                    // matches here; that side becomes the trail source and the other supplies the
                    // category.
                    Jewel rainbow = (lhs.hyperCategory == HyperCategory.I) ? lhs : rhs;
                    Jewel subject = (lhs.hyperCategory == HyperCategory.I) ? rhs : lhs;
                    // Passing the partner's hold makes the coroutine target that jewel's category
                    // and, when the partner is special, convert the targets into its type before
                    // banging them.
                    _stage.StartCoroutine(_BreakSameCategoryJewels(rainbow.basehold, subject.basehold));
                }
                // FiveSeq와 Triangle / Flower
                else if (IsFiveSequence(lhs) && (rhs.hyperCategory & HyperCategory.Four) == HyperCategory.Four)
                {
                    // The code combines lhs's own bits with Four and Comb; rhs's exact shape
                    // matters only inside BreakThreeLines.
                    var hyperCategory = (int)(lhs.hyperCategory | HyperCategory.Four | HyperCategory.Comb);
                    if (Scoreboard.instance.missionType == MissionType.HyperClear)
                    {
                        int hc = hyperCategory;
                        if (Scoreboard.instance.Achieve(hc))
                        {
                            Scoreboard.instance.Capture(lhs.basehold, (int)lhs.category, 0, (int)lhs.hyperCategory, hc);
                            Scoreboard.instance.Capture(rhs.basehold, (int)rhs.category, 1, (int)rhs.hyperCategory, hc);
                        }
                    }

                    _stage._history.AddHistory((HyperCategory)hyperCategory);

                    Speaker.instance.Play(SoundTags.IG_FX_HYPER_COMBI_SPRITE_FLOWER);

                    // The same bits as the history entry above are added to the turn flags.
                    _stage.breakHyperTurn |= lhs.hyperCategory | HyperCategory.Four | HyperCategory.Comb;
                    // rhs is passed first because BreakThreeLines takes the line directions from
                    // its first argument's hyperCategory.
                    BreakThreeLines(rhs, lhs);
                }
                // FiveSeq와 Triangle / Flower
                else if (IsFiveSequence(rhs) && (lhs.hyperCategory & HyperCategory.Four) == HyperCategory.Four)
                {
                    // Mirror of the previous branch with the roles swapped; because it is tested
                    // second, a pair where both sides qualify is handled above with lhs as the
                    // five-sequence.
                    var hyperCategory = (int)(rhs.hyperCategory | HyperCategory.Four | HyperCategory.Comb);
                    if (Scoreboard.instance.missionType == MissionType.HyperClear)
                    {
                        int hc = hyperCategory;
                        if (Scoreboard.instance.Achieve(hc))
                        {
                            Scoreboard.instance.Capture(lhs.basehold, (int)lhs.category, 0, (int)lhs.hyperCategory, hc);
                            Scoreboard.instance.Capture(rhs.basehold, (int)rhs.category, 1, (int)rhs.hyperCategory, hc);
                        }
                    }

                    _stage._history.AddHistory((HyperCategory)hyperCategory);

                    Speaker.instance.Play(SoundTags.IG_FX_HYPER_COMBI_SPRITE_FLOWER);

                    _stage.breakHyperTurn |= rhs.hyperCategory | HyperCategory.Four | HyperCategory.Comb;
                    BreakThreeLines(lhs, rhs);
                }
                // FiveSeq와 FiveSeq
                else if (IsFiveSequence(lhs) && IsFiveSequence(rhs))
                {
                    int hyperCategory = (int)(lhs.hyperCategory | rhs.hyperCategory | HyperCategory.Comb);

                    // 업적 : 콤비네이션
                    if (Scoreboard.instance.missionType == MissionType.HyperClear)
                    {
                        int hc = hyperCategory;
                        if (Scoreboard.instance.Achieve(hc))
                        {
                            Scoreboard.instance.Capture(lhs.basehold, (int)lhs.category, 0, (int)lhs.hyperCategory, hc);
                            Scoreboard.instance.Capture(rhs.basehold, (int)rhs.category, 1, (int)rhs.hyperCategory, hc);
                        }
                    }

                    _stage._history.AddHistory((HyperCategory)hyperCategory);

                    // The blast area is lhs's neighbours and their neighbours, plus the neighbours
                    // of each of rhs's neighbours; the HashSet keeps a hold reached by several
                    // paths only once.
                    var except = new HashSet<BaseHold>();
                    var neighbors = lhs.basehold.CollectNeighbors();
                    foreach (var iter in neighbors)
                    {
                        // Null entries returned by CollectNeighbors are skipped.
                        if (iter)
                        {
                            except.UnionWith(iter.CollectNeighbors());
                        }
                    }
                    except.UnionWith(neighbors);
                    neighbors = rhs.basehold.CollectNeighbors();
                    foreach (var iter in neighbors)
                    {
                        if (iter)
                        {
                            except.UnionWith(iter.CollectNeighbors());
                        }
                    }

                    // The coroutine bangs the whole set, giving lhs and rhs NormalBang where they
                    // appear in it.
                    _stage.StartCoroutine(_ShowHyperCombiBlockAni(except, lhs, rhs));
                    Speaker.instance.Play(SoundTags.IG_FX_HYPER_COMBI_FLOWER_FLOWER);

                    _stage.breakHyperTurn |= lhs.hyperCategory | rhs.hyperCategory | HyperCategory.Comb;
                }
                // 나머지 조합
                else
                {
                    // 업적 : 콤비네이션
                    if (Scoreboard.instance.missionType == MissionType.HyperClear)
                    {
                        // Reached when neither side is a rainbow and none of the five-sequence
                        // rules matched.
                        int hc = (int)HyperCategory.CombFF;
                        if (Scoreboard.instance.Achieve(hc))
                        {
                            Scoreboard.instance.Capture(lhs.basehold, (int)lhs.category, 0, (int)lhs.hyperCategory, hc);
                            Scoreboard.instance.Capture(rhs.basehold, (int)rhs.category, 1, (int)rhs.hyperCategory, hc);
                        }
                    }

                    _stage._history.AddHistory(HyperCategory.CombFF);

                    Speaker.instance.Play(SoundTags.IG_FX_HYPER_COMBI_SPRITE_SPRITE);

                    // Set before Bang so the flag is already on both jewels when they break.
                    lhs.basehold.jewel.hyperCombiSound = true;
                    rhs.basehold.jewel.hyperCombiSound = true;

                    _stage.breakHyperTurn |= HyperCategory.CombFF;

                    // Each hold fires its own effect through Bang with the stored trigger
                    // category.
                    lhs.basehold.Bang(_trigger);
                    rhs.basehold.Bang(_trigger);
                }
            }
            else
            {
                // Rainbow 1
                if (lhs.hyperCategory == HyperCategory.I)
                {
                    // With no partner, the coroutine takes the colour from _trigger, or picks at
                    // random among the colours that still have breakable jewels.
                    _stage.StartCoroutine(_BreakSameCategoryJewels(lhs.basehold, null));
                }
                else
                {
                    // A lone non-rainbow jewel has no effect here; only an error is logged.
                    Logger.LogError("Right hand side of HyperCombination is not set.");
                }
            }
        }

        private bool IsFiveSequence(Jewel j)
        {
            // True only when every bit of Five is set, so a category that shares just some of
            // those bits does not count.
            return (j.hyperCategory & HyperCategory.Five) == HyperCategory.Five;
        }

        // 하이퍼 조각 && 하이퍼 조각
        private IEnumerator _BreakAllJewels(BaseHold target, BaseHold remainder)
        {
            // Raised for the whole sweep and lowered only after both jewels have banged and
            // another 0.2 s has passed.
            _stage.hyperBangCount++;
            Jewel.readyCount++;

            List<BaseHold> board = _stage.CollectBaseHold();

            target.highlighted = true;

            // Both jewels are marked before any trail lands; remainder is dereferenced without a
            // check, and Process only starts this coroutine when rhs is set.
            target.jewel.breakIHyper = true;
            remainder.jewel.breakIHyper = true;

            // Spreads the sweep over about 1.6 s: with 64 holds, each step waits 1.6 / 64 = 0.025
            // s. On an empty list the guard avoids dividing by zero and the loop does not run.
            float delay = board.Count > 0 ? (1.6f / board.Count) : (0f);
            while (board.Count > 0)
            {
                // Taking a random index and then removing it visits every hold exactly once, in
                // random order.
                int idx = Random.Range(0, board.Count);
                // Holds that are not breakable get no trail but are still removed and still cost
                // one delay step, so the sweep time depends on the total hold count.
                if(board[idx].isBreakable)
                {
                    ShowSuperRainbowTrailEffect(target, board[idx], 0.5f, _trigger);
                }

                board.RemoveAt(idx);

                yield return new WaitForSeconds(delay);
            }

            // The two combined jewels break after every trail has been launched; the trails fly
            // for 0.5 s, so the last ones may still be in flight.
            target.NormalBang();
            remainder.NormalBang();

            yield return new WaitForSeconds(0.2f);

            _stage.hyperBangCount--;
            Jewel.readyCount--;

            yield return null;
        }

        // 무지개 + Category Jewel
        private IEnumerator _BreakSameCategoryJewels(BaseHold target, BaseHold remainder)
        {
            // Marked before the counters are raised and before any yield.
            target.jewel.breakIHyper = true;

            _stage.hyperBangCount++;
            Jewel.readyCount++;

            // remainder is null for a lone rainbow; the run then counts as non-special, with
            // category Normal.
            bool IsHyper = remainder ? remainder.IsHyper : false;

            HyperCategory hyperCategory = remainder ? remainder.hyperCategory : HyperCategory.Normal;

            // Comb jewel make hyper jewel
            if ((hyperCategory & HyperCategory.Four) == HyperCategory.Four)
            {
                // Any category that carries all of Four's bits is cut to exactly Four; for example
                // Four|Comb converts targets into a plain Four, which also selects the Four sound
                // case below.
                hyperCategory = HyperCategory.Four;
            }

            // Only the conversion trails use dur; the break trails further down pass 0.4 s
            // directly.
            float dur = (IsHyper) ? (0.4f) : (0.2f);

            List<BaseHold> board = _stage.CollectBaseHold();
            HashSet<BaseHold> targets = new HashSet<BaseHold>();

            target.highlighted = true;
            if(target.jewel)
                target.jewel.AddBurstHyper();

            Category _selCategory = Category.None;
            if (remainder == null)  // 동일한 타입의 조각을 찾아서 파괴 *무지개/슈퍼무지개*
            {
                if (_trigger != Category.None) // 노말조각 하나와 조합되었을 때는 조각타입을 노말조각 타입으로
                {
                    _selCategory = _trigger;
                }
                else
                {
                    // 5x5 맵에서 무지개 조각을 4H4C로 설계한 경우에 대한 예외처리
                    // 5x5 맵에 존재하는 5개의 색상 중 3개는 보드에 존재하지만 1개는 보드에 존재하지 않을 경우 
                    // 4H4C(무지개+4색) 맵에서 보드에 존재하는 3개 중 한개를 무작위로 선택하여 부서지도록 함
                    List<Category> list = new List<Category>();
                    // Yellow is the fallback if no category in the list has a breakable jewel.
                    _selCategory = Category.Yellow;

                    // Categories 0 to maxCategory-1 are tried in random order, and the first with
                    // a breakable jewel wins; with maxCategory 5 and only three colours on the
                    // board, the pick is one of those three.
                    for (int i = 0; i < _stage.controls.maxCategory; i++)
                    {
                        list.Add((Category)i);
                    }

                    while (list.Count > 0)
                    {
                        var idx = Random.Range(0, list.Count);

                        if (_stage.GetBreakableCount(list[idx]) > 0)
                        {
                            _selCategory = list[idx];
                            break;
                        }

                        list.RemoveAt(idx);
                    }
                }
            }
            else                // Normal 아닌 것 
            {
                _selCategory = remainder.category;
            }
            // 위치 순회
            foreach (var iter in board)
            {
                // 위치 유효
                if (!iter)
                {
                    continue;
                }

                if (iter.category == _selCategory)
                {
                    targets.Add(iter);
                }
            }

            // A special partner first converts the matching jewels and then bangs every target; an
            // ordinary partner sends break trails instead.
            if (IsHyper)
            {
                // All four flags are added here regardless of the partner's exact type.
                _stage.breakHyperTurn |= (HyperCategory.Comb | HyperCategory.I | HyperCategory.Five | HyperCategory.Four);

                #region RainbowTrail 하이퍼로 전환
                // Holds that are already special are not converted, but they are still banged in
                // the second pass.
                foreach (var iter in targets)
                {
                    if (!iter.IsHyper && iter.HasJewel()) // 중첩되지 않는 애들만 발동되도록
                    {
                        // The flag is set before the trail starts; the trail's arrival callback
                        // later calls EquipHyper on this jewel.
                        iter.jewel.rainbowMakeHyper = true;

                        RainbowTrailHyper(target, iter, dur, hyperCategory);

                        // Each conversion trail starts 0.1 s after the previous one, and each
                        // flies for dur, so several are in flight together.
                        yield return new WaitForSeconds(0.1f);
                    }
                }
                #endregion
                #region RainbowTrail 보스 타격
                // A boss, if present, is hit with a break trail between the conversion pass and
                // the bang pass.
                if(_stage._boss != null)
                {
                    ShowRainbowTrailEffect(target, _stage._boss.basehold, .4f, _trigger);
                }
                #endregion
                // Gives the last conversion trail, which flies for 0.4 s, time to land before
                // banging starts.
                yield return new WaitForSeconds(0.5f);

                foreach (var iter in targets)
                {
                    // Jewels already banged by another effect are skipped, and they do not cost
                    // the 0.2 s wait.
                    if(iter.HasJewel() && iter.jewel.isAlreadyBang) // 보딬메세지 형식의 하이퍼조각의 경우 무시..
                    {
                        continue;
                    }

                    // Waits before each bang, so n targets take at least 0.2 × n seconds; for
                    // example, 6 targets add 1.2 s.
                    yield return new WaitForSeconds(0.2f);

                    if (iter.HasJewel())
                        iter.jewel.hyperCombiSound = true;
                    // Only Four, L, T and X play a sound; any other category bangs without one
                    // here.
                    switch (hyperCategory)
                    {
                        case HyperCategory.Four:
                            Speaker.instance.Play(SoundTags.IG_FX_HYPER_BREAK_RAINBOW_STRIPE);
                            break;
                        case HyperCategory.L:
                            Speaker.instance.Play(SoundTags.IG_FX_HYPER_BREAK_RAINBOW_TRIANGLE);
                            break;
                        case HyperCategory.T:
                            Speaker.instance.Play(SoundTags.IG_FX_HYPER_BREAK_RAINBOW_FLOWER);
                            break;
                        case HyperCategory.X:
                            Speaker.instance.Play(SoundTags.IG_FX_HYPER_BREAK_RAINBOW_STAR);
                            break;
                    }

                    iter.SetCombiEffectEnable();
                    iter.Bang(_trigger, true, true);
                }
            }
            else
            {
                _stage.breakHyperTurn |= HyperCategory.I;

                #region RainbowTrail 타겟은 파괴시키지 않는다.
                foreach (var iter in targets)
                {
                    // Holds in pared or breakBaseHolds, or holding a jewel listed in _breakJewels,
                    // get no trail, so no trail bangs them here.
                    if (_stage.pared.Contains(iter))
                    {
                        continue;
                    }

                    if (_stage.breakBaseHolds.Contains(iter))
                    {
                        continue;
                    }

                    if (iter.HasJewel() && _stage._breakJewels.Contains(iter.jewel))
                    {
                        continue;
                    }


                    // The hold is not banged at this point; ShowRainbowTrailEffect bangs it when
                    // the trail arrives.
                    ShowRainbowTrailEffect(target, iter, 0.4f, _trigger);

                    yield return new WaitForSeconds(0.1f);
                }
                #endregion
                #region RainbowTrail 보스 타격
                // The boss hold gets one trail after the colour targets, 0.1 s later.
                if (_stage._boss != null)
                {
                    yield return new WaitForSeconds(0.1f);
                    ShowRainbowTrailEffect(target, _stage._boss.basehold, 0.4f, _trigger);
                }
                #endregion

                yield return new WaitForSeconds(0.1f);
            }
            // The rainbow hold itself breaks last, and the counters are lowered 0.3 s after that.
            target.NormalBang();

            yield return new WaitForSeconds(0.3f);

            Jewel.readyCount--;
            _stage.hyperBangCount--;

            yield return null;
        }

        /// <summary>
        /// Flies a pooled trail from begin to dest over dur seconds and, on arrival, turns dest's
        /// jewel into hyperCategory instead of breaking it. Unlike the break trails, it does not
        /// touch hyperBangCount or Jewel.readyCount; the calling coroutine waits 0.5 s after the
        /// last launch to cover the flight.
        /// </summary>
        private void RainbowTrailHyper(BaseHold begin, BaseHold dest, float dur, HyperCategory hyperCategory)
        {
            Transform destTransform = dest.transform;
            Vector3 beginPosition = begin.transform.position;
            // Both ends are shifted by -200 on z, so the trail moves at a separate depth from the
            // holds it crosses.
            beginPosition.z -= 200;

            Vector3 destPosition = destTransform.position;
            destPosition.z -= 200;

            // Taken from the stage's pool and handed back in the completion callback; clearing the
            // parent lets the world position set next apply directly.
            GameObject RainbowTrailPrefab = (GameObject)_stage.flyweights.Acquire(10);
            TrailAnimation trail = RainbowTrailPrefab.GetComponent<TrailAnimation>();
            trail.transform.parent = null;

            trail.transform.position = beginPosition;
            trail.Clear();
            trail.Play();
            // The star grows in over 0.1 s while the position animation carries the trail to dest.
            AnimateScale.Do(trail._star.gameObject, ANIM_MODE.By, Vector3.zero, Vector3.one, EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.QuartInOut), 0.1f);
            AnimatePosition.Do(trail.gameObject, ANIM_MODE.To, destPosition, EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.QuartInOut), dur, 0, null,
            (EZAnimation anim) =>
            {
                Speaker.instance.Play(SoundTags.IG_FX_HYPER_COMBI_RAINBOW_STFS);

                dest.highlighted = true;
                dest.ShowHyperCombiParticle();
                if(dest.jewel)
                    dest.jewel.AddBustRainbow();

                // Break chain or pak or snowkflake. 
                if (dest.ContainObject(Fly.Indexer.Chain))
                {
                    dest.RemoveChain();
                }
                else if (dest.ContainObject(Fly.Indexer.BlockPak))
                {
                    dest.RemovePak();
                }
                else if (dest.ContainObject(Fly.Indexer.SnowFlake))
                {
                    dest.RemoveSnowFlake();
                }

                if (dest.jewel)
                {
                    // A wing adds jewelTurn to the turn count and a coin adds jewelCoin to the
                    // coin total, both before the jewel is converted.
                    if (dest.jewel.equipment == Equipment.Wing)
                    {
                        _stage.controls.turn += dest.jewel.jewelTurn;
                        dest.AnimWing(dest.jewel.jewelTurn);
                    }
                    else if (dest.jewel.equipment == Equipment.Coin)
                    {
                        _stage.controls.coin += dest.jewel.jewelCoin;
                        dest.AnimCoin();
                    }

                    // 하이퍼 조각으로 변경
                    dest.jewel.EquipHyper(hyperCategory);
                    // Counted once for each jewel converted by a trail.
                    _stage._history.AddEquipHyperCount();
                }

                // The trail is cleared and reset before the object goes back to the pool.
                if(trail)
                {
                    trail.Clear();
                    trail.ResetPosition();
                }

                if(RainbowTrailPrefab != null)
                {
                    _stage.flyweights.Release(RainbowTrailPrefab);
                }

                trail = null;

                return;
            });
        }

        /// <summary>
        /// A break trail that raises both counters at launch and lowers them in its arrival
        /// callback, so each trail in flight keeps them raised. On arrival dest is banged whether
        /// or not it holds a jewel.
        /// </summary>
        private void ShowRainbowTrailEffect(BaseHold begin, BaseHold dest, float dur, Category trigger)
        {
            _stage.hyperBangCount++;
            Jewel.readyCount++;

            Transform destTransform = dest.transform;

            Vector3 beginPosition = begin.transform.position;
            beginPosition.z -= 200;

            Vector3 destPosition = destTransform.position;
            destPosition.z -= 200;

            GameObject RainbowTrailObj = (GameObject)_stage.flyweights.Acquire(10);
            TrailAnimation rainbowTrail = RainbowTrailObj.GetComponent<TrailAnimation>();
            rainbowTrail.transform.parent = null;

            rainbowTrail.transform.position = beginPosition;
            rainbowTrail.Clear();
            rainbowTrail.Play();
            AnimateScale.Do(rainbowTrail._star.gameObject, ANIM_MODE.By, Vector3.zero, Vector3.one, EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.QuartInOut), 0.1f);
            AnimatePosition.Do(rainbowTrail.gameObject, ANIM_MODE.To, destPosition, EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.QuartInOut), dur, 0, null, (EZAnimation anim) =>
            {
                // The sound is skipped in the rainbow-and-rainbow case, where Process has already
                // played the combination sound.
                if (!_rainbowRainbow)
                {
                    Speaker.instance.Play(SoundTags.IG_FX_HYPER_BREAK_RAINBOW);
                }

                // Read before Bang, so the later calls act on the jewel that was hit even if Bang
                // changes what the hold contains.
                Jewel j = dest.jewel;

                if (j)
                {
                    j.AddBustRainbow();
                    dest.SetCombiEffectEnable();
                    dest.Bang(_trigger, false, true);

                    // When SetRainbowFrame returns true, a 0.4 s linear scale animation toward
                    // 1.15 on x and y is started on the sprite and stored in animScale.
                    if (j.SetRainbowFrame())
                    {
                        j.animScale = AnimateScale.Do(j.sprite.gameObject, EZAnimation.ANIM_MODE.By, Vector3.one, new Vector3(1.15f, 1.15f, 1f), EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.Linear), 0.4f);
                    }
                }
                else
                {
                    dest.Bang(_trigger, false, true);
                }

                // Lowered only after the bang, inside the same callback that ends this trail.
                Jewel.readyCount--;
                _stage.hyperBangCount--;

                if(j)
                {
                    j.CoverOff();
                }

                if (rainbowTrail)
                {
                    rainbowTrail.Clear();
                    rainbowTrail.ResetPosition();
                }

                if(RainbowTrailObj != null)
                {
                    _stage.flyweights.Release(RainbowTrailObj);
                }

                rainbowTrail = null;

                return;
            });
        }

        /// <summary>
        /// Follows the same flow as ShowRainbowTrailEffect, but the trail object belongs to dest
        /// under SuperRainbowTrail instead of coming from the pool. The whole-board sweep in
        /// _BreakAllJewels uses it, with AddSuperBustRainbow as the burst.
        /// </summary>
        private void ShowSuperRainbowTrailEffect(BaseHold begin, BaseHold dest, float dur, Category trigger)
        {
            _stage.hyperBangCount++;
            Jewel.readyCount++;

            Vector3 beginPosition = begin.transform.position;
            beginPosition.z -= 200;

            Vector3 destPosition = dest.transform.position;
            destPosition.z -= 200;

            TrailAnimation rainbowTrail = dest.GetObject<TrailAnimation>(Fly.Indexer.SuperRainbowTrail);
            rainbowTrail.transform.parent = null;
            rainbowTrail.transform.position = beginPosition;
            rainbowTrail.Clear();
            rainbowTrail.Play();
            AnimateScale.Do(rainbowTrail._star.gameObject, ANIM_MODE.By, Vector3.zero, Vector3.one, EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.QuartInOut), 0.1f);
            AnimatePosition.Do(rainbowTrail.gameObject, ANIM_MODE.To, destPosition, EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.QuartInOut), dur, 0, null, (EZAnimation anim) =>
            {
                if (!_rainbowRainbow)
                {
                    Speaker.instance.Play(SoundTags.IG_FX_HYPER_BREAK_RAINBOW);
                }

                if (dest.jewel)
                {
                    dest.jewel.AddSuperBustRainbow();
                    dest.SetCombiEffectEnable();
                    dest.Bang(_trigger, false, true);

                    if (dest.jewel.SetRainbowFrame())
                    {
                        Jewel j = dest.jewel;
                        j.animScale = AnimateScale.Do(j.sprite.gameObject, EZAnimation.ANIM_MODE.By, Vector3.one, new Vector3(1.15f, 1.15f, 1f), EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.Linear), 0.4f);
                    }
                }
                else
                {
                    dest.Bang(_trigger, false, true);
                }

                Jewel.readyCount--;
                _stage.hyperBangCount--;

                if (dest.jewel)
                {
                    dest.jewel.CoverOff();
                }

                if (rainbowTrail)
                {
                    rainbowTrail.Clear();
                    rainbowTrail.ResetPosition();
                }

                // The per-hold trail object is removed from dest only after it has been cleared
                // and reset.
                dest.RemoveObject(Fly.Indexer.SuperRainbowTrail);

                rainbowTrail = null;

                return;
            });
        }

        /// <summary>
        /// Bangs three parallel lines through target's hold, along the first direction that
        /// Sequence.GetDirections returns for target's hyperCategory, and plays one trail effect
        /// from a corner hold. Only the North, NorthWest and NorthEast directions are matched; the
        /// HashSet bangs a hold once where lines meet.
        /// </summary>
        private void BreakThreeLines(Jewel target, Jewel subTarget)
        {
            Fly.Indexer selectTrail = Fly.Indexer.Jewel;

            HashSet<BaseHold> threeLinesBlocks = new HashSet<BaseHold>();
            BaseHold corner = null;
            BaseHold hyper = target.basehold;
            BaseHold sub = subTarget.basehold;

            LPDirection[] directions = Sequence.GetDirections(target.hyperCategory);

            _delayTime = 0.75f;

            switch (directions[0])
            {
                case LPDirection.North:
                    {
                        selectTrail =  Fly.Indexer.ThreeVrtTrail;

                        // Each side line starts from a diagonal neighbour, trying the north
                        // diagonal first and the south one when that is missing; a side with
                        // neither adds no line.
                        BaseHold leftParent = hyper.GetDirection(LPDirection.NorthEast) ?? hyper.GetDirection(LPDirection.SouthEast);
                        BaseHold rightParent = hyper.GetDirection(LPDirection.NorthWest) ?? hyper.GetDirection(LPDirection.SouthWest);

                        if (leftParent)
                        {
                            foreach (var iter in leftParent.CollectLine(directions[0]))
                            {
                                threeLinesBlocks.Add(iter);
                            }
                        }

                        if (rightParent)
                        {
                            foreach (var iter in rightParent.CollectLine(directions[0]))
                            {
                                threeLinesBlocks.Add(iter);
                            }
                        }

                        foreach (var iter in hyper.CollectLine(directions[0]))
                        {
                            threeLinesBlocks.Add(iter);
                        }

                        // The trail for the vertical case starts from the hold at column
                        // hyper.posX, row 10.
                        corner = _stage.GetBaseHold(hyper.posX, 10);
                    }
                    break;
                case LPDirection.NorthWest:
                    {
                        selectTrail =  Fly.Indexer.ThreeDscTrail;

                        // For the diagonal directions, the side lines start one step north and one
                        // step south of hyper.
                        BaseHold up = hyper.GetDirection(LPDirection.North);
                        BaseHold down = hyper.GetDirection(LPDirection.South);

                        if (up)
                        {
                            foreach (var iter in up.CollectLine(directions[0]))
                            {
                                threeLinesBlocks.Add(iter);
                            }
                        }

                        if (down)
                        {
                            foreach (var iter in down.CollectLine(directions[0]))
                            {
                                threeLinesBlocks.Add(iter);
                            }
                        }

                        foreach (var iter in hyper.CollectLine(directions[0]))
                        {
                            threeLinesBlocks.Add(iter);
                        }

                        corner = hyper;
                        // Walks south-east until the next hold is missing or not valid; the last
                        // valid hold becomes the trail's start.
                        while (corner.GetDirection(LPDirection.SouthEast) && corner.GetDirection(LPDirection.SouthEast).isValid)
                        {
                            corner = corner.GetDirection(LPDirection.SouthEast);
                        }
                    }
                    break;
                case LPDirection.NorthEast:
                    {
                        selectTrail = Fly.Indexer.ThreeAscTrail;

                        BaseHold up = hyper.GetDirection(LPDirection.North);
                        BaseHold down = hyper.GetDirection(LPDirection.South);

                        if (up)
                        {
                            foreach (var iter in up.CollectLine(directions[0]))
                            {
                                threeLinesBlocks.Add(iter);
                            }
                        }

                        if (down)
                        {
                            foreach (var iter in down.CollectLine(directions[0]))
                            {
                                threeLinesBlocks.Add(iter);
                            }
                        }

                        foreach (var iter in hyper.CollectLine(directions[0]))
                        {
                            threeLinesBlocks.Add(iter);
                        }

                        corner = hyper;
                        // Walks north-east until the next hold is missing or not valid.
                        while (corner.GetDirection(LPDirection.NorthEast) && corner.GetDirection(LPDirection.NorthEast).isValid)
                        {
                            corner = corner.GetDirection(LPDirection.NorthEast);
                        }
                    }
                    break;
            }

            foreach(var block in threeLinesBlocks)
            {
                // The two combined jewels get NormalBang and every other hold on the lines is
                // banged with the trigger; sub is banged here only if it lies on one of the lines.
                if(block == hyper || block == sub)
                {
                    block.NormalBang(true, true);
                }
                else
                {
                    block.Bang(_trigger, true, true);
                }
            }

            // A single trail effect from the corner covers the lines, lasting 0.2 s.
            corner.ShowHyperTrailEffect(selectTrail, .2f);
        }

        /// <summary>
        /// Runs two passes over the blast set, with the counters raised throughout: a highlight
        /// animation on eligible jewels, then 0.01 s later the bangs. The counters come down 0.4 s
        /// after the last bang.
        /// </summary>
        private IEnumerator _ShowHyperCombiBlockAni(HashSet<BaseHold> targets, Jewel lhs, Jewel rhs)
        {
            _stage.hyperBangCount++;
            Jewel.readyCount++;

            foreach (var block in targets)
            {
                // The animation pass skips empty, off-map and fixture holds.
                if (!block || !block.HasJewel() || !block.isMap || block.fixtureCategory != FixtureCategory.None) continue;

                Jewel jewel = block.jewel;

                // A jewel is animated when it has a colour or is a rainbow special.
                if (jewel.category != Category.None || (jewel.IsHyper && jewel.hyperCategory == HyperCategory.I))
                {
                    block.highlighted = true;
                    jewel.ShowHyperCombiBlockAni();
                }
            }

            yield return new WaitForSeconds(0.01f);

            foreach (var iter in targets)
            {
                // The bang pass is looser: any existing map hold is banged, including ones with a
                // fixture or no jewel.
                if (!iter || !iter.isMap) continue;

                Jewel j = iter.jewel;
                if (j)
                {
                    // The rainbow burst is skipped when either combined jewel is a T.
                    if (!(lhs.hyperCategory == HyperCategory.T || rhs.hyperCategory == HyperCategory.T))
                        j.AddBustRainbow();
                    iter.SetCombiEffectEnable();
                }

                // lhs and rhs get NormalBang; a hold with no jewel compares unequal to both and is
                // banged with the trigger.
                if (j == lhs || j == rhs)
                    iter.NormalBang(true, true);
                else
                    iter.Bang(_trigger, true, true);   // target의 앵그리 컨셉을 위해 추가
            }

            yield return new WaitForSeconds(0.4f);

            Jewel.readyCount--;
            _stage.hyperBangCount--;

            yield return null;
        }
    }
}
