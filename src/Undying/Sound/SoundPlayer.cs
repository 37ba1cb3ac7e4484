/*
 * Plays FMOD Studio events by path and keeps their instances in three static pools so that later
 * calls can reuse, restart, stop or re-tune them. Short effects go through the per-path lists in
 * dic: the first stopped instance is started again, and a new one is created only when every
 * existing one is still busy. Long or controllable effects are keyed in singleDic by a holder
 * string joined to the path, or by the path alone, so repeated calls for one key restart a single
 * instance and DropInstance can end it. Instances created elsewhere can be registered in
 * hashSet_Instance, and the volume, pause, resume and removal sweeps walk all three pools. Most
 * play calls read SoundConfig.SoundEffectVolume at the moment they start an instance.
 */
using System;
using System.Collections.Generic;
using FMOD.Studio;
using FMODUnity;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Undying.Sound
{
    public static class SoundPlayer
    {
        /// <summary>
        /// Holds one instance per key. The key is either the bare event path (two-argument
        /// PlayWithInstance) or the holder string joined to the path. Each call for a key either
        /// restarts the stored instance while it is not STOPPED, or replaces it with a newly
        /// created one.
        /// </summary>
        public static Dictionary<string, EventInstance> singleDic = new Dictionary<string, EventInstance>();

        /// <summary>
        /// Pools for the one-shot methods, keyed by event path. Within this class a list only
        /// grows: a new instance is appended when every existing one is still not STOPPED. For
        /// example, three overlapping footsteps leave three instances, and later calls reuse
        /// whichever one stops first. Pooled instances are not released after playing, so they stay
        /// reusable until RemoveAllInstance.
        /// </summary>
        public static Dictionary<string, List<EventInstance>> dic =
            new Dictionary<string, List<EventInstance>>();

        /// <summary>
        /// Instances created outside this class and registered through AddInstance, so that the
        /// volume, pause, resume and removal sweeps below reach them too.
        /// </summary>
        public static HashSet<EventInstance> hashSet_Instance = new HashSet<EventInstance>();

        /// <summary>
        /// Header labels only group the constants. Each constant is an FMOD Studio event path,
        /// which the play methods turn into a GUID with RuntimeManager.PathToGUID when they create
        /// an instance.
        /// </summary>
        [Header("Zombie")]
        /// <summary>
        ///     丧尸受击
        /// </summary>
        public const string SFX_ZombieHit = "event:/SFX/Zombie/Zombie Hit";

        /// <summary>
        ///     丧尸攻击
        /// </summary>
        public const string SFX_ZombieAttack = "event:/SFX/Zombie/Zombie Attack";

        /// <summary>
        ///     丧尸吐痰
        /// </summary>
        public const string SFX_ZombieSpit = "event:/SFX/Zombie/Zombie Spit";

        /// <summary>
        ///     吐痰击中
        /// </summary>
        public const string SFX_ZombieSpitHit = "event:/SFX/Zombie/Zombie Spit Hit";

        /// <summary>
        ///     待机
        /// </summary>
        public const string SFX_ZombieIdle = "event:/SFX/Zombie/Zombie Idle";

        /// <summary>
        ///     死亡
        /// </summary>
        public const string SFX_ZombieDie = "event:/SFX/Zombie/Zombie Die";

        /// <summary>
        /// Death voice lines for NPCs, one event each for the male, female and child variants.
        /// </summary>
        [Header("Npc")]
        public const string SFX_MaleNpcDead = "event:/VO/NPC/Male/Male_Died";
        public const string SFX_FemaleNpcDead = "event:/VO/NPC/Female/Female_Died";
        public const string SFX_ChildNpcDead = "event:/VO/NPC/Child/Child_Died";

        /// <summary>
        /// Hurt voice lines in the same three NPC variants as the death lines above.
        /// </summary>
        public const string SFX_MaleNpcHurt = "event:/VO/NPC/Male/Male_Hurt";
        public const string SFX_FemaleNpcHurt = "event:/VO/NPC/Female/Female_Hurt";
        public const string SFX_ChildNpcHurt = "event:/VO/NPC/Child/Child_Hurt";

        [Header("Use Item")]
        /// <summary>
        ///     安灵喝水
        /// </summary>
        public const string SFX_AnlingDrink = "event:/SFX/AnlingCody/Anling Drink";

        /// <summary>
        ///     安灵吃食物
        /// </summary>
        public const string SFX_AnlingEat = "event:/SFX/AnlingCody/Anling Eat";

        /// <summary>
        ///     Cody喝水
        /// </summary>
        public const string SFX_CodyDrink = "event:/SFX/AnlingCody/Cody Drink";

        /// <summary>
        ///     cody吃食物
        /// </summary>
        public const string SFX_CodyEat = "event:/SFX/AnlingCody/Anling Eat";


        [Header("Craft")]
        /// <summary>
        ///     煮食
        /// </summary>
        public const string SFX_Cooking = "event:/SFX/AnlingCody/Cooking";

        /// <summary>
        ///     净化水
        /// </summary>
        public const string SFX_CleanWater = "event:/SFX/AnlingCody/CookingWater";

        /// <summary>
        ///     制作物品
        /// </summary>
        public const string SFX_Crafting = "event:/SFX/AnlingCody/Crafting";

        /// <summary>
        ///     制作药品
        /// </summary>
        public const string SFX_CraftMedicine = "event:/SFX/AnlingCody/CraftingMedicine";

        [Header("Foot")]
        /// <summary>
        ///     走路
        /// </summary>
        public const string SFX_Foot = "event:/SFX/Footsteps/Concrete_steps";

        [Header("Item")]
        /// <summary>
        ///     投放物品-开始
        /// </summary>
        public const string SFX_ItemDropStart = "event:/SFX/Generic/Item Drop";

        /// <summary>
        ///     投放物品- 结束
        /// </summary>
        public const string SFX_ItemDropEnd = "event:/SFX/Footsteps/Concrete_steps";

        [Header("Battle")]
        /// <summary>
        ///     射击
        /// </summary>
        public const string SFX_Shot = "event:/SFX/Weapons/Guns/Pistol Shoot";
        /// <summary>
        /// Headshot counterpart of SFX_Shot, taken from the same Guns folder.
        /// </summary>
        public const string SFX_ShotCritical = "event:/SFX/Weapons/Guns/Pistol Headshot";

        /// <summary>
        /// Rifle shot and headshot events, paired the same way as the pistol ones.
        /// </summary>
        public const string SFX_RifleShoot = "event:/SFX/Weapons/Guns/Rifle Shoot";
        public const string SFX_RifleHeadshot = "event:/SFX/Weapons/Guns/Rifle Headshot";
        
        /// <summary>
        ///     射击重新上弹
        /// </summary>
        public const string SFX_Reload = "event:/SFX/Weapons/Guns/Reload";

        /// <summary>
        ///     武器坏了
        /// </summary>
        public const string SFX_WeaponBreak = "event:/SFX/Weapons/Weapon Break";


        /// <summary>
        ///     近战击中
        /// </summary>
        public const string SFX_Weapon_AxeHit = "event:/SFX/Weapons/Melee/AxeHit";

        /// <summary>
        ///     近战挥手
        /// </summary>
        public const string SFX_Weapon_AxeSwing = "event:/SFX/Weapons/Melee/AxeSwing";


        /// <summary>
        ///     弹弓射击
        /// </summary>
        public const string SFX_Weapon_SlingShotShoot = "event:/SFX/Weapons/SlingShot/SlingShotShoot";


        /// <summary>
        /// Hit events come in a plain and a _Crit variant, with one pair under HitFresh and one
        /// under HitObject below.
        /// </summary>
        public const string SFX_Hit_HitFresh = "event:/SFX/Weapons/Hit/HitFresh/HitFresh";
        public const string SFX_Hit_HitFresh_Crit = "event:/SFX/Weapons/Hit/HitFresh/HitFresh_Crit";

        public const string SFX_Hit_HitObject = "event:/SFX/Weapons/Hit/HitObject/HitObject";
        public const string SFX_Hit_HitObject_Crit = "event:/SFX/Weapons/Hit/HitObject/HitObject_Crit";

        [Header("UI")]
        /// <summary>
        ///     打开背包
        /// </summary>
        public const string SFX_UI_BagOpen = "event:/SFX/UI/BagOpen";

        /// <summary>
        ///     选项激活
        /// </summary>
        public const string SFX_UI_MenuHighlight = "event:/SFX/UI/MenuHighlight";

        /// <summary>
        ///     Cody学会
        /// </summary>
        public const string SFX_UI_CodyNewSkill = "event:/SFX/UI/CodyNewSkill";
        /// <summary>
        /// Skill selection sound for the UI group, although its path lies in the AnlingCody folder.
        /// </summary>
        public const string SFX_UI_CodySkillSelect = "event:/SFX/AnlingCody/Cody Skill Select";

        /// <summary>
        /// Equip and swap sounds used by the bag UI.
        /// </summary>
        public const string SFX_UI_Bag_ItemEquip = "event:/SFX/Generic/Item Equip";
        public const string SFX_UI_Bag_ItemSwap = "event:/SFX/Generic/Item Swap";

        /// <summary>
        /// The save sound comes from the SFXV2 folder. The letter and trunk sounds below use the UI
        /// folder.
        /// </summary>
        public const string SFX_UI_Save = "event:/SFXV2/CharPlayerInteract/Save";
        public const string SFX_UI_OpenLetter = "event:/SFX/UI/MenuHighlight";
        public const string SFX_UI_TrunkOpen = "event:/SFX/UI/TrunkOpen";
        public const string SFX_UI_TrunkClosed = "event:/SFX/UI/TrunkClosed";

        [Header("HUD")]
        /// <summary>
        ///     默认拾取
        /// </summary>
        public const string SFX_HUD_ItemPickUp = "event:/SFX/Generic/Item PickUp";

        [Header("Character")]
        /// <summary>
        ///     安灵受击
        /// </summary>
        public const string SFX_AC_AnlingHurt01 = "event:/SFX/AnlingCody/AnlingHurt01";

        /// <summary>
        /// Second hurt variant alongside SFX_AC_AnlingHurt01.
        /// </summary>
        public const string SFX_AC_AnlingHurt02 = "event:/SFX/AnlingCody/AnlingHurt02";

        /// <summary>
        /// Fridge open and close events from the SFXV2 Home environment folder.
        /// </summary>
        [Header("Fridge")]
        public const string SFXV2_FridgeOpen = "event:/SFXV2/Environment/Home/FridgeOpen";

        public const string SFXV2_FridgeClosed = "event:/SFXV2/Environment/Home/FridgeClosed";

        /// <summary>
        ///     安灵死亡
        /// </summary>
        public const string SFX_AC_AnlingDie = "event:/SFX/AnlingCody/AnlingDie";

        /// <summary>
        ///     cody死亡
        /// </summary>
        public const string SFX_AC_CodyDie = "event:/SFX/AnlingCody/CodyDie";

        /// <summary>
        ///     模拟救援Cody
        /// </summary>
        public const string SFX_AC_SaveCody = "event:/SFX/AnlingCody/Save Cody";

        /// <summary>
        /// Shout event for Cody, in the same AnlingCody folder as the death and rescue sounds
        /// above.
        /// </summary>
        public const string SFX_AC_CodyShout = "event:/SFX/AnlingCody/CodyShout";

        [Header("Object")]
        /// <summary>
        ///     破坏架子
        /// </summary>
        public const string SFX_Object_BreakShelf = "event:/SFX/Object/BreakShelf";

        /// <summary>
        ///     玻璃击碎01
        /// </summary>
        public const string SFX_Object_GlassBreak01 = "event:/SFX/Object/GlassBreak01";

        /// <summary>
        /// Second glass-break variant alongside SFX_Object_GlassBreak01.
        /// </summary>
        public const string SFX_Object_GlassBreak02 = "event:/SFX/Object/GlassBreak02";

        /// <summary>
        ///     触发机关
        /// </summary>
        public const string SFX_Object_Trap = "event:/SFX/Object/Trap";

        /// <summary>
        ///     摇手柄
        /// </summary>
        public const string SFXV2_Object_RailroadCrank = "event:/SFXV2/Environment/Forest/Railroad_crank";

        [Header("Voice")]
        /// <summary>
        ///     安灵开枪
        /// </summary>
        public const string VO_AnlingAttack = "event:/VO/Anling/Combat/Attack";

        /// <summary>
        /// Hunger and thirst voice lines for Anling. The Cody pair below uses the _02 paths.
        /// </summary>
        public const string VO_AnlingHungry = "event:/VO/Anling/Gameplay/hungry_1";
        public const string VO_AnlingThirsty = "event:/VO/Anling/Gameplay/thirsty_1";

        public const string VO_CodyHungry = "event:/VO/Cody/Gameplay/hungry_02";
        public const string VO_CodyThirsty = "event:/VO/Cody/Gameplay/thirsty_02";

        /// <summary>
        /// Tiredness voice lines for the 7Pm point, each in an Anling, a Cody and a combined form.
        /// The 10Pm and 11Pm groups below follow the same pattern with tired_2 and tired_3 paths.
        /// </summary>
        public const string VO_7Pm_Anling = "event:/VO/Anling/Gameplay/tired_1";
        public const string VO_7Pm_Cody = "event:/VO/Cody/Gameplay/tired_01";
        public const string VO_7Pm_AnlingAndCody = "event:/VO/Anling/Gameplay/tired_1_combined";

        public const string VO_10Pm_Anling = "event:/VO/Anling/Gameplay/tired_2";
        public const string VO_10Pm_Cody = "event:/VO/Cody/Gameplay/tired_02";
        public const string VO_10Pm_AnlingAndCody = "event:/VO/Anling/Gameplay/tired_2_combined";


        public const string VO_11Pm_Anling = "event:/VO/Anling/Gameplay/tired_3";
        public const string VO_11Pm_Cody = "event:/VO/Cody/Gameplay/tired_03";
        public const string VO_11Pm_AnlingAndCody = "event:/VO/Anling/Gameplay/tired_3_combined";

        /// <summary>
        /// Hurt voice line for Cody, using the hurt_03 path.
        /// </summary>
        public const string VO_CodyHurt = "event:/VO/Cody/Gameplay/hurt_03";

        /// <summary>
        /// Partner variants of Cody's hunger, hurt and thirst lines, all using the _0 paths.
        /// </summary>
        public const string VO_PartnerCodyHungry = "event:/VO/Cody/Gameplay/hungry_0";
        public const string VO_PartnerCodyHurt = "event:/VO/Cody/Gameplay/hurt_0";
        public const string VO_PartnerCodyThirsty = "event:/VO/Cody/Gameplay/thirsty_0";

        #region Minigame

        [Header("Minigame")]
        /// <summary>
        ///     兔子保卫战BGM
        /// </summary>
        public const string BGM_Minigame_BunnyDefence = "event:/BGM/GameEvent/Minigame BGM";

        /// <summary>
        /// Minigame BGM paths are played through the same methods as effects, so they also receive
        /// SoundEffectVolume when started.
        /// </summary>
        public const string BGM_Minigame_SuperBomber = "event:/BGM/GameEvent/Minigame_bomb";

        /// <summary>
        ///     骨灰模拟器BGM
        /// </summary>
        public const string BGM_Minigame_Gunner = "event:/BGM/GameEvent/Minigame_Gunner";

        /// <summary>
        ///     小游戏击中音效
        /// </summary>
        public const string SFXV2_Minigame_Hit = "event:/SFXV2/Minigame/Hit";

        /// <summary>
        ///     小游戏一定概率强力击中音效
        /// </summary>
        public const string SFXV2_Minigame_PowerHit = "event:/SFXV2/Minigame/PowerHit";

        /// <summary>
        ///     超级炸弹人充电音效
        /// </summary>
        public const string SFXV2_Minigame_Charge = "event:/SFXV2/Minigame/Charge";

        #endregion

        [Header("Others")]
        /// <summary>
        ///     木鱼敲击
        /// </summary>
        public const string SFXV2_WoodenFish = "event:/SFX/Weapons/WoodenFish/WoodenFishHit";

        /// <summary>
        ///     播放一个带参数的并且绑定位置的声音
        /// </summary>
        /// <param name="eventId"></param>
        /// <param name="pos"></param>
        /// <param name="targetProgress"></param>
        public static void PlayWithInstance(string eventId, Vector3 pos, float targetProgress = 0)
        {
            // The key is the bare event path, so every caller of this overload shares one slot per
            // event.
            if (singleDic.TryGetValue(eventId, out EventInstance _instance))
            {
                // Any state other than STOPPED (playing, starting, sustaining or stopping) counts
                // as live. In that case the stored instance is updated and started again instead
                // of a second instance being created.
                _instance.getPlaybackState(out PLAYBACK_STATE playbackState);
                if (playbackState != PLAYBACK_STATE.STOPPED)
                {
                    // The event's "Progress" parameter is set before start() so that playback
                    // begins at that value. The returned result is not checked.
                    _instance.setParameterByName("Progress", targetProgress);
                    _instance.set3DAttributes(pos.To3DAttributes());
                    _instance.setVolume(SoundConfig.SoundEffectVolume);
                    _instance.start();
                    // Releasing right after start lets FMOD destroy the instance once it stops.
                    // The handle kept in singleDic can therefore only be reused while the event is
                    // still playing.
                    _instance.release();
                    return;
                }
                else
                {
                    // A stopped entry is not restarted. Its handle is cleared, and the new
                    // instance created below takes its place in singleDic.
                    _instance.clearHandle();
                }
            }

            // PathToGUID resolves the path to the event's GUID, and CreateInstance builds a fresh
            // instance from it. Position and volume are applied before start so the first audible
            // frame already uses them.
            EventInstance ins = RuntimeManager.CreateInstance(RuntimeManager.PathToGUID(eventId));
            ins.setParameterByName("Progress", targetProgress);
            ins.set3DAttributes(pos.To3DAttributes());
            ins.setVolume(SoundConfig.SoundEffectVolume);
            ins.start();
            ins.release();
            // This overwrites any previous entry for the key, so the slot always refers to the
            // newest instance.
            singleDic[eventId] = ins;
        }


        /// <summary>
        /// Follows the same restart-or-create rule as the holder overload of PlayWithInstance. The
        /// difference is that the instance is not released after start and is returned, so the
        /// caller keeps a live handle it can change or stop. For example, holder "Stove" with
        /// SFX_Cooking gives the key "Stove" followed directly by "event:/SFX/AnlingCody/Cooking".
        /// </summary>
        public static EventInstance CreateAndPlayWithInstance(string holder, string eventId, Vector3 pos,
            float targetProgress)
        {
            // Holder and path are concatenated with no separator to form the singleDic key.
            var _holder = holder + eventId;
            if (singleDic.TryGetValue(_holder, out EventInstance _instance))
            {
                _instance.getPlaybackState(out PLAYBACK_STATE playbackState);
                if (playbackState != PLAYBACK_STATE.STOPPED)
                {
                    _instance.setParameterByName("Progress", targetProgress);
                    _instance.set3DAttributes(pos.To3DAttributes());
                    _instance.setVolume(SoundConfig.SoundEffectVolume);
                    _instance.start();
                    // Returns the same handle that stays in singleDic, so the caller and the
                    // dictionary share one instance.
                    return _instance;
                }
                else
                {
                    // Instances from this method are not released after start. A stopped one is
                    // therefore released here before its replacement is created.
                    _instance.release();
                    _instance.clearHandle();
                }
            }

            EventInstance ins = RuntimeManager.CreateInstance(RuntimeManager.PathToGUID(eventId));
            ins.setParameterByName("Progress", targetProgress);
            ins.set3DAttributes(pos.To3DAttributes());
            ins.setVolume(SoundConfig.SoundEffectVolume);
            ins.start();
            // The new unreleased instance is stored under the joined key and returned, so a later
            // DropInstance with the same holder and path can stop and release it.
            singleDic[_holder] = ins;
            return ins;
        }

        /// <summary>
        /// Works like CreateAndPlayWithInstance with the same keying, restart and release rules. No
        /// 3D attributes are set, so the event plays without a world position.
        /// </summary>
        public static EventInstance PlayWith2DInstance(string holder, string eventId, float targetProgress)
        {
            var _holder = holder + eventId;
            if (singleDic.TryGetValue(_holder, out EventInstance _instance))
            {
                _instance.getPlaybackState(out PLAYBACK_STATE playbackState);
                if (playbackState != PLAYBACK_STATE.STOPPED)
                {
                    _instance.setParameterByName("Progress", targetProgress);
                    _instance.setVolume(SoundConfig.SoundEffectVolume);
                    _instance.start();
                    return _instance;
                }
                else
                {
                    // As in CreateAndPlayWithInstance, a stopped instance that was kept unreleased
                    // is released before a new one replaces it.
                    _instance.release();
                    _instance.clearHandle();
                }
            }

            EventInstance ins = RuntimeManager.CreateInstance(RuntimeManager.PathToGUID(eventId));
            ins.setParameterByName("Progress", targetProgress);
            ins.setVolume(SoundConfig.SoundEffectVolume);
            ins.start();
            singleDic[_holder] = ins;
            return ins;
        }

        /// <summary>
        ///     按要求播放并根据唯一标识符控制音效
        /// </summary>
        /// <param name="holder">标识符</param>
        /// <param name="eventId">路径</param>
        /// <param name="pos"></param>
        /// <param name="targetProgress"></param>
        public static void PlayWithInstance(string holder, string eventId, Vector3 pos,
            float targetProgress)
        {
            // The holder prefix gives each caller its own slot for the same event. For example,
            // two holders playing SFX_Crafting keep two separate instances.
            var _holder = holder + eventId;

            if (singleDic.TryGetValue(_holder, out EventInstance _instance))
            {
                _instance.getPlaybackState(out PLAYBACK_STATE playbackState);
                if (playbackState != PLAYBACK_STATE.STOPPED)
                {
                    _instance.setParameterByName("Progress", targetProgress);
                    _instance.set3DAttributes(pos.To3DAttributes());
                    _instance.setVolume(SoundConfig.SoundEffectVolume);
                    _instance.start();
                    // As in the path-only overload, the restarted instance is released at once,
                    // and FMOD frees it after it finishes.
                    _instance.release();
                    return;
                }
                else
                {
                    // The stopped entry's handle is cleared, and the instance created below
                    // overwrites the entry under the same key.
                    _instance.clearHandle();
                }
            }


            EventInstance ins = RuntimeManager.CreateInstance(RuntimeManager.PathToGUID(eventId));
            ins.setParameterByName("Progress", targetProgress);
            ins.set3DAttributes(pos.To3DAttributes());
            ins.setVolume(SoundConfig.SoundEffectVolume);
            ins.start();
            ins.release();
            singleDic[_holder] = ins;
        }

        /// <summary>
        ///     通过唯一标识符关闭音效 只适合长音效
        /// </summary>
        /// <param name="holder"></param>
        /// <param name="eventId"></param>
        public static void DropInstance(string holder, string eventId)
        {
            // Builds the key the same way as the holder-based play methods, so the holder and path
            // must match the ones used to start the sound.
            var _holder = holder + eventId;

            if (singleDic.TryGetValue(_holder, out EventInstance _instance))
            {
                _instance.getPlaybackState(out var playbackState);
                // Only a PLAYING or STARTING instance is stopped, released and removed. In any
                // other state the entry stays in place, and a later play call with the same key
                // replaces it.
                if (playbackState == PLAYBACK_STATE.PLAYING || playbackState == PLAYBACK_STATE.STARTING)
                {
                    // IMMEDIATE ends the event at once, without any fade-out or tail.
                    _instance.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
                    _instance.release();
                    _instance.clearHandle();
                    singleDic.Remove(_holder);
                }
            }
        }

        /// <summary>
        /// Takes the instance boxed as object. Anything that is not an EventInstance is ignored,
        /// and an instance already in the set is not added again. Registering here is what lets
        /// SetAllInstanceVolume, PauseAllInstance, ResumeAllInstance and RemoveAllInstance reach
        /// instances created elsewhere.
        /// </summary>
        public static void AddInstance(object _instanceOb)
        {
            if (_instanceOb is FMOD.Studio.EventInstance)
            {
                FMOD.Studio.EventInstance _instance = (FMOD.Studio.EventInstance) _instanceOb;
                if (!hashSet_Instance.Contains(_instance))
                {
                    hashSet_Instance.Add(_instance);
                }
            }
        }

        /// <summary>
        /// Unregisters a boxed instance if it is present. It neither stops nor releases the
        /// instance, so the caller still owns its lifetime.
        /// </summary>
        public static void RemoveInstance(object _instanceOb)
        {
            if (_instanceOb is FMOD.Studio.EventInstance)
            {
                FMOD.Studio.EventInstance _instance = (FMOD.Studio.EventInstance) _instanceOb;
                if (hashSet_Instance.Contains(_instance))
                {
                    hashSet_Instance.Remove(_instance);
                }
            }
        }

        /// <summary>
        ///     加载主界面BGM
        /// </summary>
        /// <returns></returns>
        public static EventInstance CreateMainMenuBGM(Vector3 pos)
        {
            // Creates and positions the instance but does not start it. The instance is kept in
            // none of the pools, so the caller must start, stop and release it, and the global
            // sweeps reach it only if it is passed to AddInstance.
            EventInstance ins =
                RuntimeManager.CreateInstance(RuntimeManager.PathToGUID("event:/BGM/Theme/Theme2 Music"));
            ins.set3DAttributes(pos.To3DAttributes());
            // Music uses BGMVolume rather than the SoundEffectVolume that every effect method
            // applies.
            ins.setVolume(SoundConfig.BGMVolume);
            return ins;
        }

        /// <summary>
        ///     播放一个2D音效
        /// </summary>
        /// <param name="eventId"></param>
        public static void PlayOneShot2D(string eventId, float forceVolumn = -1)
        {
            // A negative forceVolumn means no override. The default -1 falls back to
            // SoundConfig.SoundEffectVolume, while 0 is used as given and plays silently.
            float volumn = forceVolumn < 0 ? SoundConfig.SoundEffectVolume : forceVolumn;
            // Unlike PlayOneShot, there is no empty check here. A null path makes the dictionary
            // lookup throw.
            if (dic.TryGetValue(eventId, out List<EventInstance> list))
            {
                foreach (EventInstance instance in list)
                {
                    // The first STOPPED instance in list order is reused. A paused or
                    // still-playing instance is skipped.
                    instance.getPlaybackState(out PLAYBACK_STATE playbackState);
                    if (playbackState == PLAYBACK_STATE.STOPPED)
                    {
                        // The pool for a path is shared with PlayOneShotAttached, which may have
                        // bound this instance to a GameObject. Detaching it first keeps it from
                        // following that object.
                        RuntimeManager.DetachInstanceFromGameObject(instance);
                        instance.setVolume(volumn);
                        instance.start();
                        // Returning after the first reuse means each call starts exactly one
                        // instance.
                        return;
                    }
                }
                //没有可用的音效
                EventInstance ins = RuntimeManager.CreateInstance(RuntimeManager.PathToGUID(eventId));
                ins.setVolume(volumn);
                ins.start();
                // This is the same list found above, so the new instance joins the pool and can be
                // reused once it stops.
                dic[eventId].Add(ins);
            }
            else
            {
                //创建
                dic[eventId] = new List<EventInstance>();
                // The first play of a path creates both the pool and its first instance.
                EventInstance ins = RuntimeManager.CreateInstance(RuntimeManager.PathToGUID(eventId));
                ins.setVolume(volumn);
                ins.start();
                dic[eventId].Add(ins);
            }
        }
        
        /// <summary>
        ///     播放一个有位置信息的非长期音效
        /// </summary>
        /// <param name="eventId"></param>
        /// <param name="pos"></param>
        public static void PlayOneShot(string eventId, Vector3 pos)
        {
            // A null or empty path returns before any lookup, so nothing is created or stored.
            if (string.IsNullOrEmpty(eventId))
            {
                return;
            }

            if (dic.TryGetValue(eventId, out List<EventInstance> list))
            {
                foreach (EventInstance instance in list)
                {
                    instance.getPlaybackState(out PLAYBACK_STATE playbackState);
                    if (playbackState == PLAYBACK_STATE.STOPPED)
                    {
                        // Detaching is needed for the same reason as in PlayOneShot2D: the pool
                        // may hold instances that PlayOneShotAttached bound to an object.
                        RuntimeManager.DetachInstanceFromGameObject(instance);
                        // The position is set on every reuse, so a recycled instance sounds at the
                        // new point rather than its previous one.
                        instance.set3DAttributes(pos.To3DAttributes());
                        instance.setVolume(SoundConfig.SoundEffectVolume);
                        instance.start();
                        return;
                    }
                }
                //没有可用的音效
                try
                {
                    EventInstance ins = RuntimeManager.CreateInstance(RuntimeManager.PathToGUID(eventId));
                    ins.set3DAttributes(pos.To3DAttributes());
                    ins.setVolume(SoundConfig.SoundEffectVolume);
                    ins.start();
                    dic[eventId].Add(ins);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    return;
                }
            }
            else
            {
                //创建
                dic[eventId] = new List<EventInstance>();
                // The empty list is stored before creation is tried. If creation throws, the path
                // keeps an empty pool, and the next call takes the reuse branch, finds nothing
                // stopped and tries to create again.
                try
                {
                    EventInstance ins = RuntimeManager.CreateInstance(RuntimeManager.PathToGUID(eventId));
                    ins.set3DAttributes(pos.To3DAttributes());
                    ins.setVolume(SoundConfig.SoundEffectVolume);
                    ins.start();
                    dic[eventId].Add(ins);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    return;
                }
            }
        }

        /// <summary>
        ///     播放绑定在GameObject上的声音
        /// </summary>
        /// <param name="eventId"></param>
        /// <param name="attachTarget"></param>
        public static void PlayOneShotAttached(string eventId, GameObject attachTarget)
        {
            // The instance follows attachTarget's transform instead of a fixed position. It shares
            // the path's pool in dic with PlayOneShot and PlayOneShot2D.
            if (dic.TryGetValue(eventId, out List<EventInstance> list))
            {
                foreach (EventInstance instance in list)
                {
                    instance.getPlaybackState(out PLAYBACK_STATE playbackState);
                    if (playbackState == PLAYBACK_STATE.STOPPED)
                    {
                        // Detaching before attaching makes a reused instance drop any earlier
                        // target before binding to this one.
                        RuntimeManager.DetachInstanceFromGameObject(instance);
                        // TryGetComponent leaves rig null when the object has no Rigidbody. That
                        // null is passed on together with the transform.
                        attachTarget.TryGetComponent<Rigidbody>(out Rigidbody rig);
                        RuntimeManager.AttachInstanceToGameObject(instance, attachTarget.transform, rig);
                        instance.setVolume(SoundConfig.SoundEffectVolume);
                        instance.start();
                        return;
                    }
                }

                // When no stopped instance is found, a new one is created, attached to the same
                // target, started and appended to the pool.
                EventInstance ins = RuntimeManager.CreateInstance(RuntimeManager.PathToGUID(eventId));

                attachTarget.TryGetComponent<Rigidbody>(out Rigidbody rig_);
                RuntimeManager.AttachInstanceToGameObject(ins, attachTarget.transform, rig_);
                ins.setVolume(SoundConfig.SoundEffectVolume);
                ins.start();
                dic[eventId].Add(ins);
            }
            else
            {
                //创建

                dic[eventId] = new List<EventInstance>();
                EventInstance ins = RuntimeManager.CreateInstance(RuntimeManager.PathToGUID(eventId));
                // The first-play branch fetches the Rigidbody with GetComponent instead of
                // TryGetComponent before attaching.
                RuntimeManager.AttachInstanceToGameObject(ins, attachTarget.transform,
                    attachTarget.GetComponent<Rigidbody>());
                ins.setVolume(SoundConfig.SoundEffectVolume);
                ins.start();
                dic[eventId].Add(ins);
            }
        }

        /// <summary>
        /// Stops only the instances of this path that are PLAYING, immediately. They stay in the
        /// pool, and once STOPPED they are reused by the next one-shot call. An unknown path
        /// returns without doing anything.
        /// </summary>
        public static void StopInstance(string eventId)
        {
            if (!dic.TryGetValue(eventId, out List<EventInstance> list))
            {
                return;
            }

            // Lists created in this class are never null. This check only matters if other code
            // stores a null list under the path.
            if (list == null)
            {
                return;
            }

            foreach (EventInstance instance in list)
            {
                instance.getPlaybackState(out PLAYBACK_STATE playbackState);
                if (playbackState == PLAYBACK_STATE.PLAYING)
                {
                    instance.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
                }
            }
        }

        /// <summary>
        ///     设置所有已经创建的音乐的音量
        /// </summary>
        /// <param name="value">0-1</param>
        public static void SetAllInstanceVolume(float value)
        {
            // Applies to every pooled instance whatever its state, including stopped ones waiting
            // for reuse. The next play call overwrites the value, because each start applies
            // SoundConfig again. For example, SetAllInstanceVolume(0) mutes everything now, but a
            // later PlayOneShot starts at SoundEffectVolume.
            foreach (KeyValuePair<string, List<EventInstance>> keyValuePair in dic)
            {
                foreach (EventInstance eventInstance in keyValuePair.Value)
                {
                    eventInstance.setVolume(value);
                }
            }

            // The singleDic sweep includes entries whose instances were released after start in
            // PlayWithInstance.
            foreach (KeyValuePair<string, EventInstance> instance in singleDic)
            {
                var _ins = instance.Value;
                _ins.setVolume(value);
            }

            // Registered instances receive the same value, including music added through
            // AddInstance.
            foreach (var _ins in hashSet_Instance)
            {
                _ins.setVolume(value);
            }
        }

        /// <summary>
        ///     暂停所有已经创建的游戏内的音乐
        /// </summary>
        public static void PauseAllInstance()
        {
            // Only PLAYING instances are paused. Instances that are starting, sustaining or
            // stopping are left running.
            foreach (KeyValuePair<string, List<EventInstance>> keyValuePair in dic)
            {
                foreach (EventInstance eventInstance in keyValuePair.Value)
                {
                    eventInstance.getPlaybackState(out var playbackState);
                    if (playbackState == PLAYBACK_STATE.PLAYING)
                    {
                        eventInstance.setPaused(true);
                    }
                }
            }

            // The same PLAYING-only rule applies to the keyed instances in singleDic.
            foreach (KeyValuePair<string, EventInstance> instance in singleDic)
            {
                var _ins = instance.Value;
                _ins.getPlaybackState(out var playbackState);
                if (playbackState == PLAYBACK_STATE.PLAYING)
                {
                    _ins.setPaused(true);
                }
            }

            // Registered instances are paused under the same PLAYING-only rule.
            foreach (var _ins in hashSet_Instance)
            {
                _ins.getPlaybackState(out var playbackState);
                if (playbackState == PLAYBACK_STATE.PLAYING)
                {
                    _ins.setPaused(true);
                }
            }
        }

        /// <summary>
        ///     恢复所有已经创建的的游戏内的音乐
        /// </summary>
        public static void ResumeAllInstance()
        {
            // Resumes every paused instance in the pools. This includes instances paused by code
            // other than PauseAllInstance, because only the paused flag is checked.
            foreach (KeyValuePair<string, List<EventInstance>> keyValuePair in dic)
            {
                foreach (EventInstance eventInstance in keyValuePair.Value)
                {
                    eventInstance.getPaused(out var isPaused);
                    if (isPaused)
                    {
                        eventInstance.setPaused(false);
                    }
                }
            }

            foreach (KeyValuePair<string, EventInstance> instance in singleDic)
            {
                var _ins = instance.Value;
                _ins.getPaused(out var isPaused);
                if (isPaused)
                {
                    _ins.setPaused(false);
                }
            }

            foreach (var _ins in hashSet_Instance)
            {
                _ins.getPaused(out var isPaused);
                if (isPaused)
                {
                    _ins.setPaused(false);
                }
            }
        }


        /// <summary>
        ///     制作工具长音效
        /// </summary>
        public static void RemoveCraftInstance()
        {
            // Acts on every PLAYING instance in singleDic, whatever its key. Each one is stopped
            // immediately and released, but the dictionary entries stay in place.
            foreach (KeyValuePair<string, EventInstance> instance in singleDic)
            {
                var _ins = instance.Value;
                _ins.getPlaybackState(out var playbackState);
                if (playbackState == PLAYBACK_STATE.PLAYING)
                {
                    _ins.stop(STOP_MODE.IMMEDIATE);
                    _ins.release();
                    _ins.clearHandle();
                }
            }
        }

        /// <summary>
        ///     清除所有Id但是保留了动态音乐的
        /// </summary>
        public static void RemoveAllInstance()
        {
            // Every pooled one-shot instance is stopped if playing and released whatever its
            // state. The whole dictionary is then cleared, so the next one-shot call builds fresh
            // pools.
            foreach (KeyValuePair<string, List<EventInstance>> keyValuePair in dic)
            {
                foreach (EventInstance eventInstance in keyValuePair.Value)
                {
                    eventInstance.getPlaybackState(out var playbackState);
                    if (playbackState == PLAYBACK_STATE.PLAYING)
                    {
                        eventInstance.stop(STOP_MODE.IMMEDIATE);
                    }
                    eventInstance.release();
                    eventInstance.clearHandle();
                }
            }
            dic.Clear();

            // In singleDic, only PLAYING instances are stopped and released, and no keys are
            // removed.
            foreach (KeyValuePair<string, EventInstance> instance in singleDic)
            {
                var _ins = instance.Value;
                _ins.getPlaybackState(out var playbackState);
                if (playbackState == PLAYBACK_STATE.PLAYING)
                {
                    _ins.stop(STOP_MODE.IMMEDIATE);
                    _ins.release();
                    _ins.clearHandle();
                }
            }

            // Registered instances follow the same PLAYING-only rule. They stay in the set, so
            // RemoveInstance is still needed to unregister them.
            foreach (var _ins in hashSet_Instance)
            {
                _ins.getPlaybackState(out var playbackState);
                if (playbackState == PLAYBACK_STATE.PLAYING)
                {
                    _ins.stop(STOP_MODE.IMMEDIATE);
                    _ins.release();
                    _ins.clearHandle();
                }
            }
        }
    }
}
