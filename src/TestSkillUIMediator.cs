/*
 * Test UI that drives the RoleTest animator directly. The attack button or Space fires Attack
 * triggers in rotation, and four skill buttons or keys 1-4 fire Skill0 to Skill3. Awake wires the
 * buttons, so SkillBtns needs at least four entries.
 */
using UnityEngine;
using UnityEngine.UI;

public class TestSkillUIMediator : BaseMediator
{
    [SerializeField]
    RoleTest roleTest;
    public Button BtnAttack;

    SkillInfo[] skillData = new SkillInfo[4];

    BattleData battleData;

    SkillInfo normalSkill;
    public Image normalSkillMask;
    public Button[] SkillBtns;
    public Image[] SkillIcons;
    public Image[] SkillMasks;

    void Awake()
    {
        BtnAttack.onClick.AddListener(OnNormalAttackClick);
        SkillBtns[0].onClick.AddListener(OnSkill1Click0);
        SkillBtns[1].onClick.AddListener(OnSkill1Click1);
        SkillBtns[2].onClick.AddListener(OnSkill1Click2);
        SkillBtns[3].onClick.AddListener(OnSkill1Click3);
    }
    /// <summary>
    /// Cycles 1, 2, 3: after Attack3 the increment gives 4, the modulo makes it 0 and Max lifts it
    /// back to 1.
    /// </summary>
    int inde = 1;
    void OnNormalAttackClick()
    {
        roleTest.RoleAnim.SetTrigger("Attack" + inde); 
         inde++;
         inde %= 4;
        inde = System.Math.Max(inde, 1);
    }

    void OnSkill1Click0()
    {
        UseSkill(0);
    }
    void OnSkill1Click1()
    {
        UseSkill(1);
    }
    void OnSkill1Click2()
    {
        UseSkill(2);
    }
    void OnSkill1Click3()
    {
         UseSkill(3);
    }

    void UseSkill(int index)
    {
        roleTest.RoleAnim.SetTrigger("Skill" + index);
    }

    /// <summary>
    /// Keyboard shortcuts mirror the buttons, with key 1 mapping to skill index 0.
    /// </summary>
    public void Update()
    {
        if(Input.GetKeyDown(KeyCode.Space))
        {
            OnNormalAttackClick();
        }
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            UseSkill(0);
        }
        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            UseSkill(1);
        }
        if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            UseSkill(2);
        }
        if (Input.GetKeyDown(KeyCode.Alpha4))
        {
            UseSkill(3);
        }
    }
}
