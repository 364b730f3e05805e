/*
 * Drives the pet screens of a started game from the stage select map. Each test builds or reshapes
 * pet data, opens a panel through its GetInstace, Init and ShowPanel calls or a button click,
 * steps the engine, and reads the panel's widgets and GAME_DATA. SetPets replaces the owned pets
 * with copies of one catalogue pet at chosen exp. Regrade gives a pet a catalogue entry of another
 * grade, so level and grade can be varied apart. Training, merge and summon all pass through
 * SubPanelSummonEffect, which takes its pet from the PET_SLOT entry of GAME_DATA.C_EffectDatas
 * and, after its effect, opens a result panel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Pets: the data built from C_PetDatas, the pet sheet, the detail, training, merge and summon panels.
public class PetTests : GameTest, IDisposable
{
	public PetTests() { StartToStageSelect(); }

	/// <summary>
	/// PetTests lists IDisposable again, so this explicit member replaces GameTest.Dispose as the
	/// interface method xUnit calls. It clears the two GAME_DATA statics these tests set, so a
	/// selected slot or effect slot never reaches the next test, then runs the base cleanup.
	/// </summary>
	void IDisposable.Dispose()
	{
		GAME_DATA.selectedPetSlotID = null;
		GAME_DATA.C_EffectDatas = null;
		Dispose();
	}

	/// <summary>
	/// Gives null for an ID the owned pets lack, as PS1 is in the init data.
	/// </summary>
	static MyPetInfoData Pet(string uniqueID_p) { return GAME_DATA.myPetManager.GetPetData(uniqueID_p); }

	// the catalogue pet under another grade
	static MyPetInfoData Regrade(MyPetInfoData pet_p, string grade_p)
	{
		// The copy lives on a new GameObject, so the catalogue entry keeps its grade and only this
		// owned pet sees the new one; the same pet is returned so calls can chain.
		PetInfoData pid = new GameObject(pet_p.pid.ID).AddComponent<PetInfoData>();
		pid.ID = pet_p.pid.ID;
		pid.NAME = pet_p.pid.NAME;
		pid.SKILL = pet_p.pid.SKILL;
		pid.GRADE = grade_p;
		pet_p.pid = pid;
		return pet_p;
	}

	/// <summary>
	/// Takes IDs and exps in pairs and replaces the whole C_PetDatas map: SetPets("PS1", "7000")
	/// stores "ID:PG4_004,EXP:7000" under PS1. An odd count of arguments throws on the missing exp.
	/// </summary>
	static void SetPets(params string[] idAndExp_p)
	{
		GAME_DATA.C_PetDatas = new Dictionary<string, string>();
		for(int i = 0; i < idAndExp_p.Length; i += 2) GAME_DATA.C_PetDatas[idAndExp_p[i]] = "ID:PG4_004,EXP:" + idAndExp_p[i + 1];
	}

	static SubPanelSummonSelect ShowDetail(MyPetInfoData pet_p)
	{
		SubPanelSummonSelect panel = SubPanelSummonSelect.GetInstace();
		panel.Init(pet_p);
		panel.ShowPanel();
		// One engine step lets the shown panel run a frame before the test reads it.
		Engine.Step();
		return panel;
	}

	[Fact]
	public void PetDataIsBuiltFromTheInitData()
	{
		MyPetInfoData pet = Pet("PS288");
		Assert.Equal("PG4_004", pet.pid.ID);
		Assert.Equal("G4", pet.pid.GRADE);
		Assert.Equal("Lv.4", pet.GetLevelText());
		Assert.Equal(0.28f, pet.GetExpRate(), 3);
		Assert.Equal("Collects stars 16% faster", pet.GetSkillData().GetInfoText("G4", 4));
		Assert.Null(Pet("PS1"));
		// No slot is selected at the start, so there is no selected pet; once one is selected, the
		// manager returns the very object GetPetData gave.
		Assert.Null(GAME_DATA.myPetManager.GetSelectedPet());
		GAME_DATA.selectedPetSlotID = "PS288";
		Assert.Same(pet, GAME_DATA.myPetManager.GetSelectedPet());
	}

	[Fact]
	public void LevelAndExpRateFromExp()
	{
		// The expected levels fix the bands: 999 exp is still level 1, 1000 starts level 2 at rate
		// 0, 6999 is the last of level 4, and 7000 reaches level 5, where 90000 also stays with
		// the rate held at 1.
		SetPets("A", "0", "B", "999", "C", "1000", "D", "6999", "E", "7000", "F", "90000");
		Assert.Equal(new[] { 1, 1, 2, 4, 5, 5 }, new[] { "A", "B", "C", "D", "E", "F" }.Select(id => Pet(id).GetLevel()));
		Assert.Equal(0f, Pet("C").GetExpRate());
		Assert.Equal(0.9996f, Pet("D").GetExpRate(), 4);
		Assert.Equal(1f, Pet("F").GetExpRate());
	}

	[Fact]
	public void BonusResultShowsTheSelectedPetFromTheSheet()
	{
		// An empty stage result is set before Init; with no pet selected, the first showing keeps
		// the pet texture off.
		GAME_DATA.stageResult = new Dictionary<string, string>();
		SubPanelBonusSuccess panel = SubPanelBonusSuccess.GetInstace();
		panel.Init();
		panel.ShowPanel();
		Assert.False(panel.petTexture.gameObject.activeSelf);
		panel.HidePanel();

		// Showing again with PS288 selected turns the texture on with a uvRect of one cell, 1/8 of
		// the sheet wide and 1/10 high, at its corner.
		GAME_DATA.selectedPetSlotID = "PS288";
		panel.ShowPanel();
		Assert.True(panel.petTexture.gameObject.activeSelf);
		Assert.Equal(new Rect(0f, 0f, 0.125f, 0.1f), panel.petTexture.uvRect);
		Assert.Equal("PG4_004", PetRenderManager.instance.GetComponentInChildren<PetAnimation>().name);
	}

	[Fact]
	public void DetailShowsThePetAndSelectOnlyCloses()
	{
		// PS288 is a G4 pet at Lv.4, so the fourth grade sprite is the one on, the gauge scale
		// equals its exp rate 0.28, and training is offered but merging is not.
		SubPanelSummonSelect panel = ShowDetail(Pet("PS288"));
		Assert.Equal("Star Fox", panel.summonListItem.petName.text);
		Assert.Equal("Lv.4", panel.petLevel.text);
		Assert.Equal("Collects stars 16% faster", panel.labelSkill.text);
		Assert.Equal(new[] { false, false, false, true }, panel.sprGrade.Select(g => g.activeSelf));
		Assert.Equal(0.28f, panel.expGauge.transform.localScale.x, 3);
		Assert.True(panel.btnStrengthen.activeSelf);
		Assert.False(panel.btnFusion.activeSelf);
		Assert.False(panel.btnSelectCancel.activeSelf);

		// Select closes the panel without setting selectedPetSlotID.
		Click("btnPetSelect");
		Assert.False(Shown(panel));
		Assert.Null(GAME_DATA.selectedPetSlotID);
	}

	[Fact]
	public void DetailButtonsFollowLevelGradeAndOwner()
	{
		// At level 5 the grade decides: a G4 pet still gets training, while a G3 pet gets merge in
		// its place.
		SetPets("PS1", "7000", "PS2", "7000");
		SubPanelSummonSelect panel = ShowDetail(Pet("PS1"));
		Assert.True(panel.btnStrengthen.activeSelf);
		Assert.False(panel.btnFusion.activeSelf);

		GAME_DATA.selectedPetSlotID = "PS2";
		panel = ShowDetail(Regrade(Pet("PS2"), "G3"));
		Assert.True(panel.btnFusion.activeSelf);
		Assert.False(panel.btnStrengthen.activeSelf);
		// Because PS2 is the selected pet, select-cancel shows in place of select.
		Assert.True(panel.btnSelectCancel.activeSelf);
		Assert.False(panel.btnSelect.activeSelf);

		// A pet with an empty uniqueID gets only the OK button and a gauge scaled to zero.
		panel = ShowDetail(new MyPetInfoData("", "ID:PG4_004,EXP:7000"));
		Assert.True(panel.btnOk.activeSelf);
		Assert.False(panel.btnStrengthen.activeSelf || panel.btnFusion.activeSelf || panel.btnSelect.activeSelf);
		Assert.Equal(Vector3.zero, panel.expGauge.transform.localScale);
	}

	[Fact]
	public void TrainingPlaysTheEffectAndEndsOnTheSamePet()
	{
		ShowDetail(Pet("PS288"));
		Click("btnPetStrengthen");
		Assert.Equal("Star Fox", SubPanelSummonStrengthen.GetInstace().summonListItem.petName.text);
		// Starting training stores the pet's ID as PET_SLOT, the entry SubPanelSummonEffect takes
		// its pet from.
		Click("btnStrengthenStart");
		Assert.Equal("PS288", GAME_DATA.C_EffectDatas["PET_SLOT"]);
		Assert.True(SubPanelSummonEffect.instance.sprTitleTraining.gameObject.activeSelf);
		Assert.True(SubPanelSummonEffect.instance.particleEffectStrengthen.isPlaying);

		// 2.1 s is 84 frames of 1/40 s, past the effect's end. The effect hides and the result
		// opens under the first title, still at Lv.4 with a gauge of 0.28.
		Engine.Run(2.1f);
		SubPanelSummonFusionComplete result = SubPanelSummonFusionComplete.instance;
		Assert.False(Shown(SubPanelSummonEffect.instance));
		Assert.True(Shown(result));
		Assert.True(result.sprTitle1.gameObject.activeSelf);
		Assert.Equal("Star Fox", result.petName.text);
		Assert.Equal("Lv.4", result.petLevel.text);
		Assert.Equal(0.28f, result.expGauge.transform.localScale.x, 3);
	}

	[Fact]
	public void MergePicksAPartnerFromTheListAndEndsOnTheTarget()
	{
		// PS1 and PS2 are both G4 at level 5, so each is the other's only partner; the merge
		// button waits until a partner is picked.
		SetPets("PS1", "7000", "PS2", "8000");
		SubPanelSummonFusion fusion = SubPanelSummonFusion.GetInstace();
		fusion.Init(Pet("PS1"));
		fusion.ShowPanel();
		Assert.False(fusion.partnerItem.gameObject.activeSelf);
		Assert.False(fusion.btnFusion.activeSelf);

		Click("btnPartner");
		SummonListItem card = ((SummonListItemGroup)SubPanelSummonFusionSelect.instance.scrollContents.GetItem(0)).itemList[0];
		Assert.Same(Pet("PS2"), card.GetMyPetInfo());
		// Clicking a card's collider closes the list and puts that pet in the partner slot.
		card.colliderObj.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		Assert.False(Shown(SubPanelSummonFusionSelect.instance));
		Assert.Same(Pet("PS2"), fusion.partnerItem.GetMyPetInfo());
		Assert.True(fusion.btnFusion.activeSelf);

		// Merging ends under the second result title on the target, PS1, which stays as PET_SLOT.
		Click("btnFusionStart");
		Assert.True(SubPanelSummonEffect.instance.sprTitleFusion.gameObject.activeSelf);
		Engine.Run(2.1f);
		Assert.True(SubPanelSummonFusionComplete.instance.sprTitle2.gameObject.activeSelf);
		Assert.Equal("Lv.5", SubPanelSummonFusionComplete.instance.petLevel.text);
		Assert.Equal("PS1", GAME_DATA.C_EffectDatas["PET_SLOT"]);
	}

	[Fact]
	public void PartnerListTakesOtherLevelFivePetsOfTheGradeInRowsOfFive()
	{
		// T is the target and P1 to P7 qualify, while LOW (6999 exp) is below level 5 and G3 is
		// moved to another grade. That leaves seven partners, which fill two rows of five; the
		// second row holds P6 and P7 and three hidden cards.
		SetPets("T", "7000", "P1", "7000", "P2", "7000", "P3", "7000", "P4", "7000", "P5", "7000", "P6", "7000", "P7", "7000", "LOW", "6999", "G3", "7000");
		Regrade(Pet("G3"), "G3");
		SubPanelSummonFusionSelect select = SubPanelSummonFusionSelect.GetInstace();
		select.Init(Pet("T"));
		Assert.Equal(2, select.scrollContents.GetDataLength());
		SummonListItem[] row2 = ((SummonListItemGroup)select.scrollContents.GetItem(1)).itemList;
		Assert.Equal(new[] { true, true, false, false, false }, row2.Select(c => c.gameObject.activeSelf));
		Assert.Equal("P6", row2[0].GetMyPetInfo().uniqueID);
		Assert.Equal("P7", row2[1].GetMyPetInfo().uniqueID);
	}

	[Fact]
	public void SummonCracksTheEggOfThePetsGradeThenShowsThePet()
	{
		GAME_DATA.C_EffectDatas = new Dictionary<string, string> { { "PET_SLOT", "PS288" } };
		SubPanelSummonEffect.GetInstace().Init("PET_SUMMON_HIGHER");
		SubPanelSummonEffect.GetInstace().ShowPanel();
		Engine.Run(2.1f);
		SummonEgg egg = Active<SubPanelSummonComplete>().egg;
		// Of the four broken-egg animations only the fourth, G4's, is on; the pet's name appears
		// 0.2 s (8 frames) later.
		Assert.Equal(new[] { false, false, false, true }, egg.eggBrokenAni.Select(e => e.gameObject.activeSelf));
		Assert.True(egg.particleEffect.isPlaying);
		Assert.False(egg.summon.petName.gameObject.activeSelf);
		Engine.Run(0.2f);
		Assert.True(egg.summon.petName.gameObject.activeSelf);
		Assert.Equal("Star Fox", egg.summon.petName.text);

		Click("btnSummonSkip");
		Assert.False(egg.eggBrokenAni[3].gameObject.activeSelf);
		Assert.True(egg.summon.texture.gameObject.activeSelf);

		// the panel is reused for the next summon: that pet's egg shows again
		Click("btnSummonClose");
		// A G2 pet maps to the second egg, and the texture the skip turned on is off again.
		Regrade(Pet("PS288"), "G2");
		SubPanelSummonComplete.GetInstace().Init("PS288");
		SubPanelSummonComplete.GetInstace().ShowPanel();
		Assert.Equal(new[] { false, true, false, false }, egg.eggBrokenAni.Select(e => e.gameObject.activeSelf));
		Assert.False(egg.summon.texture.gameObject.activeSelf);
	}

	[Fact]
	public void EffectWithoutAPetSlotOpensNoResult()
	{
		// Nothing sets C_EffectDatas in this test, so the effect finds no pet slot: it closes
		// after its run and no summon result becomes active.
		SubPanelSummonEffect.GetInstace().Init("PET_SUMMON_NORMAL");
		SubPanelSummonEffect.GetInstace().ShowPanel();
		Engine.Run(2.1f);
		Assert.False(Shown(SubPanelSummonEffect.instance));
		Assert.Null(Active<SubPanelSummonComplete>());
	}
}
