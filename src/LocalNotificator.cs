/*
 * Declares an empty class with no fields, methods or behavior.
 */
using UnityEngine;
using Cat.SingletonPattern;

public class LocalNotificator {
}
