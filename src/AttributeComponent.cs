/*
 * Holds a unit's combat stats as twenty-two BaseFloatAttribute entries, each kept both in a named
 * field and in the attributes list. The constructor creates every entry through AddAttrinbute, so
 * the fields and the list refer to the same objects. The derived properties compute base × (1 +
 * rate). All of them except attackValue also store that result in a public cache field, which is
 * refreshed only when the property is read.
 */
using System;
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class AttributeComponent : IComp {

    /// <summary>
    /// The list is in the order of the AddAttrinbute calls, not the field declarations, so critical
    /// comes after moveSpeedRate.
    /// </summary>
    [NonSerialized]
    public List<BaseFloatAttribute> attributes = new List<BaseFloatAttribute>();

    public BaseFloatAttribute maxHp;
    public BaseFloatAttribute maxHpRate;
    public BaseFloatAttribute attack;
    public BaseFloatAttribute attackRate;
    public BaseFloatAttribute attackSpeed;
    public BaseFloatAttribute attackSpeedRate;
    public BaseFloatAttribute critical;
    public BaseFloatAttribute criticalDamage;
    public BaseFloatAttribute dodge;

    public BaseFloatAttribute moveSpeed;
    public BaseFloatAttribute moveSpeedRate;
    public BaseFloatAttribute cure;
    public BaseFloatAttribute lifeSteal;
    public BaseFloatAttribute guard;
    public BaseFloatAttribute cdReduceRate;
    public BaseFloatAttribute skillDamageAdd;
    public BaseFloatAttribute skillDamageReduce;
    public BaseFloatAttribute damageAdd;
    public BaseFloatAttribute damageReduce;
    public BaseFloatAttribute thorns;
    public BaseFloatAttribute rotateSpeed;
    public BaseFloatAttribute rotateSpeedRate;
    public AttributeComponent() {
        // The base stats that the derived properties multiply are created with type 1, and their
        // rate partners use the default type 2. The first argument runs from 1 to 22 in call
        // order.
        maxHp = AddAttrinbute(1, type: 1);
        maxHpRate = AddAttrinbute(2);
        attack = AddAttrinbute(3, type: 1);
        attackRate = AddAttrinbute(4);
        attackSpeed = AddAttrinbute(5, type: 1, show: false);
        attackSpeedRate = AddAttrinbute(6);
        moveSpeed = AddAttrinbute(7, type: 1, show: false);
        moveSpeedRate = AddAttrinbute(8);
        critical = AddAttrinbute(9);
        criticalDamage = AddAttrinbute(10, show: false);
        dodge = AddAttrinbute(11);
        guard = AddAttrinbute(12);
        cure = AddAttrinbute(13, type: 1);
        lifeSteal = AddAttrinbute(14);
        cdReduceRate = AddAttrinbute(15);
        skillDamageAdd = AddAttrinbute(16);
        skillDamageReduce = AddAttrinbute(17, show: false);
        damageAdd = AddAttrinbute(18);
        thorns = AddAttrinbute(19, show: false);
        damageReduce = AddAttrinbute(20, show: false);
        rotateSpeed = AddAttrinbute(21, type: 1, show: false);
        rotateSpeedRate = AddAttrinbute(22, show: false);

        // Only these two entries get a skillValue here; the rest keep BaseFloatAttribute's
        // default.
        criticalDamage.skillValue = 200f;
        rotateSpeed.skillValue = 1;
    }

    /// <summary>
    /// Creates the attribute and registers it in attributes. Every field has to be created here, or
    /// the list misses it.
    /// </summary>
    BaseFloatAttribute AddAttrinbute(int icon, int type = 2, bool show = true) {
        BaseFloatAttribute attr = new BaseFloatAttribute(icon, type, show);
        attributes.Add(attr);
        return attr;
    }

    /// <summary>
    /// Example: attack.value 100 and attackRate.value 0.25 give 100 × 1.25 = 125, and a rate of -1
    /// gives zero. Nothing is cached for this one.
    /// </summary>
    public float attackValue {
        get {
            return attack.value * (1 + attackRate.value);
        }
    }

    public float attackSpeedValue {
        get {
            _attackSpeedValue = attackSpeed.value * (1 + attackSpeedRate.value);
            return _attackSpeedValue;
        }
    }
    /// <summary>
    /// Stays 0 until attackSpeedValue is first read, and goes stale if the attributes change
    /// afterwards without a new read.
    /// </summary>
    public float _attackSpeedValue = 0f;

    public float moveSpeedValue {
        get {
            _moveSpeedValue = moveSpeed.value * (1 + moveSpeedRate.value);
            return _moveSpeedValue;
        }
    }

    public float _moveSpeedValue = 0f;

    public float rotateSpeedValue {
        get {
            _rotateSpeedValue = rotateSpeed.value * (1 + rotateSpeedRate.value);
            return _rotateSpeedValue;
        }
    }

    public float _rotateSpeedValue = 0f;
    /// <summary>
    /// 最大生命值
    /// </summary>
    public float maxHpValue {
        get {
            _maxHpValue = maxHp.value * (1 + maxHpRate.value);
            return _maxHpValue;
        }
    }
    public float _maxHpValue = 0f;
}
