namespace Cat.SingletonPattern
{
    // Named by the game's using lines; the singleton base itself is the global Singleton<T>.
}
