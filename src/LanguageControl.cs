/*
 * Translates interface text between English and Russian using one flat table of string pairs, with
 * a single language setting shared by the whole game. A text is looked up by its exact English
 * wording to get the index of its pair, and that index plus the current language index picks the
 * string to show. Each component instance finds its GUIText in Awake, remembers the pair index,
 * and rewrites the text in Start and on every later language change. NextLanguage walks every
 * loaded scene's object tree and refreshes components of three types. During that refresh, objects
 * whose names carry a language suffix are shown or hidden to match the new language.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

[System.Serializable]
public class LanguageControl : MonoBehaviour
{
	/// <summary>
	/// Index of this object's English entry in translatedStrings, always even when found. A
	/// negative value means it has not been looked up yet or was not found (GetLangId gives -2).
	/// Awake fills it from the GUIText only while it is negative, so a value set in the Inspector
	/// is kept.
	/// </summary>
	public int langId = -1;
	/// <summary>
	/// Label rewritten by UpdateLanguage. If it is left unassigned, Awake takes the GUIText on the
	/// same GameObject. With none found, the object only does the name-suffix visibility switch.
	/// </summary>
	public GUIText text;

	/// <summary>
	/// Language codes in the same order as the columns of translatedStrings: position 0 is the
	/// English column and 1 the Russian one, so a code's index is also the offset added to a pair
	/// index. The codes are also used as name suffixes (-en, -ru) in UpdateLanguage.
	/// </summary>
	static string[] langStrings = {"en", "ru"};
	/// <summary>
	/// Shared current language for every instance. -1 means not chosen yet, which makes the first
	/// Awake pick one from the system language. SetLanguage only assigns valid positions, and
	/// NextLanguage wraps around, so both keep it inside langStrings.
	/// </summary>
	static int langIndex = -1;
	/// <summary>
	/// Number of strings per pair, used as the stride in GetLangId. It must equal the number of
	/// languages for the offsets in TranslateStr to land on the right column.
	/// </summary>
	const int maxLang = 2;
	const int maxLenId = 58;
	/// <summary>
	/// Flat list of pairs, English first then Russian, so pair k sits at 2k and 2k+1. Adding or
	/// removing a single string shifts every later pair into the wrong column, so entries must
	/// always be added in twos. Lookups match the English text exactly, including trailing spaces,
	/// line breaks and rich-text tags, and only the first occurrence of a repeated English key such
	/// as Reward is ever found. The # seen in some entries is not replaced by anything in this
	/// class.
	/// </summary>
	static string[] translatedStrings = { // english, russian
		"Play", "Играть",
		"Options", "Настройки",
		"Bank", "Банк",
		"Store", "Магазин",
		"Exit", "Выход",
		"Back", "Назад",
		"Sound: off", "Звук: Выключен",
		"Sound: on", "Звук: Включен",
		"Difficulty: Easy", "Сложность: Легко",
		"Difficulty: Normal", "Сложность: Норм.",
		"Difficulty: Hard", "Сложность: Трудно",
		"Difficulty: Expert", "Сложность: Эксперт",
		"Difficulty: Hero", "Сложность: Герой",
		"Select Difficulty", "Выберите Сложность",
		"Easy", "Легко",
		"Normal", "Нормально",
		"Hard", "Трудно",
		"Expert", "Эксперт",
		"Hero", "Герой",
		"invert Y-Axis: Off", "Инверсия Оси-Y: Нет",
		"invert Y-Axis: On", "Инверсия Оси-Y: Да",
		"Music", "Музыка",
		"Effects", "Звуки",
		"Sensitivity", "Чувствит.",
		"Brightness", "Яркость",
		"Next", "Дальше",
		"Leave", "Выйти",
		" sec", " сек.",
		" min", " мин.",
		"New", "Новый",
		"Continue", "Продолжить",
		"Attempt ", "Попытка ",
		"Level Completed!", "Уровень Закончен!",
		"Quest of Dungeon", "Задание для Подземелья",
		"Dungeon ", "Подземелье ",
		"Dark Dungeon ", "Темное Подземелье ",
		"Level ", "Уровень ",
		"Main Menu", "Главное меню",
		"Time", "Время",
		"Exit\nStashes\nEnemies\nChests\nLoot", "Выход\nТайники\nВраги\nСундуки\nДобыча",
		"Reward", "Награда",
		"Score", "Очки",
		"New High Score", "Новый Рекорд",
		"High Scores", "Рекорды",
		"Experience", "Опыт",
		"Select Level", "Выбор Уровня",
		"New Game", "Новая Игра",
		"...Loading...", "...Загрузка...",
		"Game Over!", "Игра Закончена!",
		"Show the ad and\ncontinue to play game", "Показать объявление\nи продолжить играть",
		"Congratulations !", "Поздравляем",
		"You have completed \nall levels of the Game!", "Вы завершили \nвсе уровни игры!",
		"Delve into an underground realm of Undead King in search of old gold.\nExplore dungeons full of treasures and evil monsters.\nImprove your combat skill to defeat the army of\nUndead King once and for all!",
			"Спуститесь в подземное царство Короля Скелетов в поисках\nСтарого Золота. Пройдите подземелья, полные сокровищ\nи злых монстров. Улучшайте свои боевые навыки,\nчтобы раз и навсегда победить армию Короля Скелетов!",

		"Use key to open it", "Используйте ключ",
		"Use picklock to open it", "Используйте отмычку",

		"Stone Button", "Каменная Кнопка",
		"Press it to open sicret door", "Надавите чтобы открыть",
		"Lever", "Рычаг",
		"Wooden Gate", "Деревянные Ворота",
		"Golden Gate", "Золотые Ворота",
		"Old Wooden Door", "Старая дверь",
		"Sicret Door", "Секретная дверь",
		"Closed Wooden Chest", "Закрытый Сундук",
		"Old Wooden Chest", "Старый Сундук",
		"Wooden Barrel", "Бочка",
		"Old Wooden Barrel", "Старая Бочка",
		"Stone coffin", "Каменный Саркофаг",
		"Old Wooden Coffin", "Старый Гроб",
		"Door", "Дверь",

		"Jump over plate", "Перепрыгните плиту",
		"Pressure Plate", "Плита",
		"Jump over it", "Перепрыгните ее",

		"Arrow Shooting Trap", "Стреляющая Стелами Ловушка",
		"Rock Shooting Trap", "Стреляющая Камнями Ловушка",
		"Magic Shooting Trap", "Стреляющая Магией Ловушка",

		//monsters
		"Skeleton Archer", "Скелет Лучник",
		"Vampire Bat", "Летучая Мышь Вампир",
		"Dire Bat", "Страшная Летучая Мышь",
		"Dark Bat", "Темная Летучая Мышь",
		"Giant Bat", "Огромная Летучая Мышь",
		"Skeleton Ghost", "Скелет Привидение",
		"Dark Ghost", "Темное Привидение",
		"Skull Scythe Ghost", "Привидение с Косой",
		"Dark Scythe Ghost", "Темное Привидение с Косой",
		"Grim Reaper", "Зловещий Жнец",
		"Stone Golem", "Каменный Голем",
		"Dark Golem", "Темный Голем",
		"Greater Stone Golem", "Огромный Каменный Голем",
		"Skeleton King", "Король Скелетов",
		"Evil Rat", "Злая Крыса",
		"Dire Rat","Страшная Крыса",
		"Dark Rat", "Темная Крыса",
		"Giant Rat", "Огромная Крыса",
		"Skeleton Warrior Swordsman", "Скелет Воин Мечник",
		"Dark Warrior Swordsman", "Темный Воин Мечник",
		"Skeleton Warrior Maceman", "Скелет Воин с Булавой",
		"Skeleton Warrior Spearman", "Скелет Воин Копьеносец",
		"Giant Warrior Maceman",  "Огромный Воин с Булавой",
		"Giant Warrior Spearman",  "Огромный Воин Копьеносец",
		"Skeleton Raider Swordsman", "Скелет Налетчик Мечник",
		"Skeleton Guardian Swordsman", "Скелет Страж Мечник",
		"Giant Guardian Swordsman",  "Огромный Страж Мечник",
		"Skeleton Warlock",  "Скелет Маг",
		"Horned Bone Demon",  "Рогатый Костяной Демон",
		"Dark Bone Demon",  "Темный Костяной Демон",
		"Skeleton Wraith", "Скелет Призрак",

		//loot
		"Life Potion Vial", "Флакон Зелья Жизни",
		"Adds 20 point of life", "Добавляет 20 единиц",
		"Life Potion Bottle", "Бутылка Зелья Жизни",
		"Adds 50 point of life", "Добавляет 50 единиц",
		"Magic Potion Vial", "Флакон Зелья Магии",
		"Adds 20 point of magic", "Добавляет 20 единиц",
		"Magic Potion Bottle", "Бутылка Зелья Магии",
		"Adds 50 point of magic", "Добавляет 50 единиц",
		"Gold Coin", "Золотая Монета",
		"Adds 1 money unit", "Добавляет 1 единицу",
		"Gold Coins", "Золотые Монеты",
		"Add 3 money units", "Добавляют 3 единицы",
		"Add 5 money units", "Добавляют 5 единиц",
		"Add 10 money units", "Добавляют 10 единиц",
		"Add 15 money units", "Добавляют 15 единиц",
		"Add 20 money units", "Добавляют 20 единиц",
		"Add 50 money units", "Добавляют 50 единиц",
		"Add 75 money units", "Добавляют 75 единиц",
		"Add 100 money units", "Добавляют 100 единиц",

		"Picklock", "Отмычка",
		"Use it to open chest", "Открывает сундук",
		"Old Key", "Старый Ключ",
		"Use it to open door", "Открывает Ворота",
		"Golden Key", "Золотой Ключ",
		"Use it to open golden door", "Открывает Ворота",
		"Broken Sword", "Сломанный Меч",

		"Rock", "Камень",
		"Rocks", "Камни",
		"Dagger", "Кинжал",
		"Throwing Knife", "Метательный Нож",
		"Throwing Knives","Ножи для Метания",
		"Sword", "Меч",
		"Mace", "Дубина",
		"Magic Staff", "Магический Посох",
		"Spear", "Копье",
		"Bow", "Лук",
		"Arrow", "Стрела",
		"Quiver", "Колчан",

		"EXIT FROM DUNGEON", "ВЫХОД ИЗ ПОДЗЕМЕЛЬЯ",
		"Leave the dungeon", "Покинуть подземелье",
		"Dungeon Entrance", "Вход в Подземелье",
		"Find the exit from dungeon", "Найдите выход из подземелья",
		"Secret Stash", "Секретный Тайник",
		"come near", "подойди ближе",

		//shop
		"Basic", "Базовый",
		"Standard", "Стандартный",
		"Large", "Большой",
		"Buy", "Купить",
		"Sell", "Продать",
		"Drop", "Бросить",
		"Equip", "Снарядить",
		"Unequip", "Убрать",
		"Use", "Применить",
		"Repair", "Ремонт",
		"Remove ads", "Удалить рекламу",
		"Basic + unlimited\nattempts with full\nhealth and magic", "Базовый + бесконеч.\nпопытки с полным\nздоровьем и магией",
		"Standard + unlock\nall levels of game", "Стандартный +\nоткрыть все\nуровни игры",
		"Bought", "Куплен",
		"Get a Reward", "Получить награду",
		"Watch a short video!\nYou Get:", "Посмотрите видео!\nПолучите:",
		"\"Berserk\"\nShield + 2\nAttack x 2", "\"Берсерк\"\nЗащита + 2\nАтака x 2",
		"\"Blacksmith\"\nMelee weapons\nRepair 100%", "\"Кузнец\"\nХолодное оружие\nРемонт 100%",
		"\"Extra Health\"\nContinue Fight\nRestore Health 100%", "\"Больше Здоровья\"\nПродолжить бой\nЗдоровье 100%",
		"Oops! Free Diamonds and\nCoins not available\nat the moment.\nPlease check your\nInternet connection.",
			"Ой! Бесплатные Кристаллы\nи Монеты недоступны\nна данный момент.\nПожалуйста, проверьте\nподключение к интернету.",

		//player item info
		"Inventory", "Инвентарь",
		"Shop", "Магазин",
		"Damage:", "Урон:",
		"Range:", "Дальность:",
		"Durability:", "Прочность:",
		"Repair:", "Ремонт:",
		"Broken", "Сломано",
		"Armor:", "Броня:",
		"Quantity:", "Количество:",
		"Health:", "Здоровье:",
		"Magic:", "Магия:",
		"Arrows:", "Стрелы:",
		"Use:", "Применение:",
		"Recovery:", "Исцеление:",
		"Restore:", "Восстановление:",

		"Golden-doors", "\nЗолотые двери",
		"Old-doors", "\nСтарые двери",
		"Chests", "\nСундуки",
		"Free", "Бесплатно",
		"Free Diamonds", "Кристаллы Бесплатно",
		"More Diamonds", "Больше Кристаллов",
		"More", "Больше",

		//shield
		"Round Shield", "Круглый Щит",
		"Scutum Shield", "Скутум Щит",
		"Kite Shield", "Каплевидный Щит",
		"Great Shield", "Большой Щит",

		//bow
		"Short Bow", "Короткий Лук",
		"Recurve Bow", "Изогнутый Лук",
		"Superior Bow", "Улучшенный Лук",

		//staff
		"Solar Staff",  "Солнечный Посох",
		"Red Staff","Красный Посох",
		"Blue Staff",  "Голубой Посох",
		"Green Staff",  "Зеленый Посох",

		//dagger
		"Hunter Knife",  "Нож Охотника",
		"Knight Dagger",  "Кинжал Рыцаря",
		"Great Dagger",  "Большой Кинжал",
		"Superior Dagger",  "Улучшенный Кинжал",

		//sword
		"Knight Sword",  "Меч Рыцаря",
		"Great Sword",  "Большой Меч",
		"Superior Sword",  "Улучшенный Меч",

		//mace
		"Wooden Club",  "Деревянная Дубина",
		"Knight Mace",  "Булава Рыцаря",
		"Flanged Mace",  "Шестопёр",

		//spear
		"Knight Spear",  "Копье Рыцаря",
		"Great Spear",  "Большое Копье",
		"Superior Spear",  "Улучшенное Копье",

		//rate
		"Enjoying Old Gold?", "Нравится Игра?",
		"If you enjoy Old Gold 3D game,\nplease take a moment to rate\nit in the Game Store. Thanks!",
			"Если вам нравится игра Старое\nЗолото, пожалуйста оцените ее\nв Магазине Игр. Спасибо.",
		"Rate It!", "Оцените!",
		"Later", "Позже",

		"Level", "Уровень",

		//imor upgrade in store
		"Free Repair", "Ремонт Бесплатно",
		"Repair 25%",  "Ремонт 25%",
		"Repair 50%", "Ремонт 50%",
		"Repair 100%",  "Ремонт 100%",

		//pots
		"Add",  "Добавить",
		"Extra Life Potion", "Зелье Экстра Жизни",
		"Extra Magic Potion",  "Зелье Экстра Магии",
		"Extra Strength Potion",  "Зелье Экстра Силы",
			"Extra Dexterity Potion",  "Зелье Экстра Ловкости",
		"Extra Accuracy Potion",  "Зелье Экстра Точности",

		"Extra Accuracy Potion",   "Зелье Экстра Точности",

		"Attack:",   "Атака:",
		"Defense:",  "Защита:",
		"Weapons:", "Оружие:",
		"Melee,",   "Холодное,",
		"Throwing", "Метательное",
		"Bow",  "Лук",
		"Magic",  "Магический",
		"Staff",   "Посох",


		//menu-dungeons
		"Dungeons of Evil Rats","Подземелья Злых Крыс",
		"Dungeons of Stone Golems",  "Подземелья Каменных Големов",
		"Dungeons of  Horned Demons",  "Подземелья Рогатых Демонов",
		"Dungeons of Skeleton Warriors",  "Подземелья Скелетов Воинов",
		"Dungeons of Skeleton Ghosts",  "Подземелья Скелетов Призраков",
		"Dungeons of Undead King",  "Подземелья Короля Нежити",

		//dead
		"Revival","Возрождение",
		"Leave Dungeon","Выйти из Подземелья",
		"Leave \nDungeon","Выйти из\nПодземелья",
		"Revival with\nRecovery 100 Health","Возрождение\nЗдоровье 100",
		"Restart with\nRecovery 50 Health","В начало уровня\nЗдоровье 50",
		"REMAIN\n100 Health & 100 Magic","ПРОДОЛЖИТЬ\nЗдоровье и Магия 100",
		"REVIVAL\n50 Health","ВОЗРОЖДЕНИЕ\nЗдоровье 50",
		"Power Hunter Potion", "Зелье Сильного Охотника",
		"Power Warrior Potion", "Зелье Сильного Война",
		"Power Mage Potion", "Зелье Сильного Мага",
		"Extra Experience Potion", "Зелье Экстра Опыта",
		"Wait the Next Day", "Ждите Следующего Дня",
		"Wait ", "Ждите ",
		"You have reached\nthe daily limit for ad view.\n\nPlease wait a day.",	"Вы достигли дневного\nлимита для просмотра\nрекламы. Пожалуйста,\nподождите день.",

		"If you enjoy Old Gold 3D game, please take\na moment to like it and share this with\nyour friends on Facebook. Thanks!",
			"Если вам нравится игра Old Gold 3D,\nпожалуйста, найдите минутку,\nчтобы поделиться этим со своими\nдрузьями на Facebook. Спасибо!",
		"Share this with your friends on VK. Thanks!",
			"Если вам нравится игра Old Gold 3D,\nпожалуйста, найдите минутку,\nчтобы поделиться этим со своими\nдрузьями ВКонтакте. Спасибо!",
		"Share & Like It!", "Поделиться",
		
		//video ad
		"View Video Ad to\nAdd:\n\n50 - Diamonds\n95 - Coins", "Посмотреть Видео и\nДобавить:\n\n50 - Кристаллов\n95 - Монет",
		"View Video Ad", "Посмотреть Видео",
		"Tomorrow", "Завтра",
		
		// level boosts
		"Boosts max health by 200%", "Увеличивает макс. здоровье на 200%",
		"Boosts magic attack by 200%", "Увеличивает атаку магии на 200%",
		"Boosts melee attack by 200%", "Увеличивает атаку оружия на 200%",
		"Boosts arrows attack by 200%", "Увеличивает атаку стрел на 200%",
		"Boosts defense by 10", "Увеличивает защиту на 10",


		//tutorial training class:
		"Hint:", "Совет:",
		
		"LOOK AROUND", "ОСМОТРЕТЬСЯ",
		"Touch and slide on the right half of the screen to look around.",
			"Нажмите и двигайте пальцем в правой части экрана, чтобы осмотреться.",

		"MOVEMENT", "ДВИЖЕНИЕ",
		"Touch and slide the MOVE icon on the left to move.",
			"Нажмите и двигайте пальцем значок ДВИЖЕНИЕ слева для перемещения.",

		"AIMING", "ПРИЦЕЛИВАНИЕ",
		"Touch and slide on the right half of the screen to aim on a target.",
			"Нажмите и двигайте пальцем в правой части экрана, чтобы прицелиться в цель.",

		"ATTACK", "АТАКА",
		"Tap the ATTACK icon on the right to attack a target.",
			"Нажмите на значок АТАКА справа, чтобы атаковать цель.",

		"- Touch and slide on the right half of the screen to <color=" + "#ff9738ff>AIM</color> on a target.\n" +
			"- Touch and slide the <color=" + "#ff9738ff>MOVE</color> icon on the left bottom corner to move.\n" +
			"- Tap the <color=" + "#ff9738ff>ATTACK</color> icon on the right bottom corner to attack a target.\n" +
			"- Destroy wooden barrels and open locked chests to get the <color=" + "#ff9738ff>LOOT</color>.\n" +
			"- Use magic potion bottles to <color=" + "#ff9738ff>BOOST</color> your attack and defense.\n" +
			"- Tap on the <color=" + "#ff9738ff>BANK</color> to get money and diamonds.",
			"- Двигайте пальцем в правой части экрана, чтобы <color=" + "#ff9738ff>ПРИЦЕЛИТЬСЯ</color>.\n" +
			"- Двигайте пальцем значок <color=" + "#ff9738ff>ДВИЖЕНИЕ</color> слева для перемещения.\n" +
			"- Нажмите на значок <color=" + "#ff9738ff>АТАКА</color> справа, чтобы атаковать цель.\n" +
			"- Ломайте бочки и открывайте сундуки, чтобы получить <color=" + "#ff9738ff>ДОБЫЧУ</color>.\n" +
			"- Используйте магические зелья, чтобы <color=" + "#ff9738ff>УСИЛИТЬ</color> атаку и защиту.\n" +
			"- Нажмите на <color=" + "#ff9738ff>БАНК</color>, чтобы получить деньги и кристаллы.",

		"Game Help", "Помощь в игре",
		"- Find the <color=" + "#ff9738ff>EXIT FROM DUNGEON</color> to get 1 star.\n" +
			"- Find and open all <color=" + "#ff9738ff>LOCKED CHESTS</color> to get 1 star.\n" +
			"- Find all <color=" + "#ff9738ff>SECRET STASHES</color> to get 1 star.\n" +
			"- Find and collect all <color=" + "#ff9738ff>GOLD COINS</color> to get 1 star.\n" +
			"- Earn 5 stars to get <color=" + "#ff9738ff>ALL DIAMONDS, COINS AND EXPERIENCE</color>.\n" +
			"- Tap on <color=" + "#ff9738ff>REPAIR</color> icon in inventory to restore broken weapons.",
			"- Найдите <color=" + "#ff9738ff>ВЫХОД ИЗ ПОДЗЕМЕЛЬЯ</color>, чтобы получить 1 звезду.\n" +
			"- Откройте все <color=" + "#ff9738ff>ЗАКРЫТЫЕ СУНДУКИ</color>, чтобы получить 1 звезду.\n" +
			"- Найдите все <color=" + "#ff9738ff>ТАЙНИКИ</color>, чтобы получить 1 звезду.\n" +
			"- Соберите все <color=" + "#ff9738ff>ЗОЛОТЫЕ МОНЕТЫ</color>, чтобы получить 1 звезду.\n" +
			"- Соберите <color=" + "#ff9738ff>5 ЗВЕЗД</color> и получите все кристаллы, монеты и опыт.\n" +
			"- Нажмите на значок <color=" + "#ff9738ff>РЕМОНТ</color> в инвентаре, для ремонта оружия.",
		
		//profile
		"Rank","Звание",
		"Profile","Профиль",
		"Mastery","Мастерство",
		"Quest","Задание",
		"Award","Награда",
		"Name","Имя",
		"Change Name","Сменить имя",
		"Player Level\nScores\nStars\nDungeons\nStashes\nEnemies\nChests\nTreasures\nTraps","Уровень Игрока\nРекорд\nЗвезды\nПодземелья\nТайники\nВраги\nСундуки\nСокровища\nЛовушки",
		"Daggers\nBows\nSwords\nMaces\nStaffs\nSpears\nPotions\nRepairs\nDoors","Кинжалы\nЛуки\nМечи\nБулавы\nПосохи\nКопья\nЗелья\nРемонт\nДвери",
		"Player","Игрок",
		"Player Profile","Профиль Игрока",
		"Prisoner","Узник",
		"Wanderer","Скиталец",
		"Traveler","Путешественник",
		"Explorer","Исследователь",
		"Digger","Золотоискатель",
		"Adventurer","Авантюрист",
		"Raider","Расхититель",
		"Devastator","Опустошитель",
		"Fighter","Боец",
		"Warrior","Воин",
		"Mercenary","Наемник",
		"Conqueror","Завоеватель",
		"Overlord","Повелитель",
		"Master","Хозяин",
		"Veteran","Ветеран",
		"Champion","Чемпион",
		"Hero","Герой",

		"Remove Ads","Убрать рекламу",
		"Locked","Заперто",
		"Level Up","Уровень Повышен",
		"You have reached level","Вы достигли уровня",
		"Get New Items","Получи Новые Предметы",

		"Giant Rat Slayer","Победитель Огромной\nКрысы",
		"Giant Swordsman Slayer","Победитель Огромного\nМечника",
		"Giant Maceman Slayer","Победитель Огромного\nВоина с Булавой",
		"Giant Bat Slayer","Победитель Огромной\nЛетучей Мыши",
		"Giant Spearman Slayer","Победитель Огромного\nВоина Копьеносца",
		"Greater Golem Slayer","Победитель Огромного\nГолема",
		"Grim Reaper Slayer","Победитель Зловещего\nЖнеца",
		"Skeleton King Slayer","Победитель Короля\nСкелетов",

		//achievement types
		"Please Wait ...", "Пожалуйста, Подождите ...",

		"Completed","Завершено",
		"Get Reward","Получи Награду",
		"Get Money","Получи Деньги",
		"Get Diamonds","Получи Кристаллы",

		"New Achievement","Новое Достижение",
		"Use a dagger # times","Используй кинжал # раз",
		"Use a bow # times","Используй лук # раз",
		"Use a sword # times","Используй меч # раз",
		"Use a mace # times","Используй булаву # раз",
		"Use a staff # times","Используй посох # раз",
		"Use a spear # times","Используй копье # раз",
		"Drink # potions","Выпей # зелий",
		"Repair weapons # times","Отремонтируй оружие # раз",
		"Open # chests","Открой # сундуков",
		"Open # doors","Открой # дверей",
		"Dagger Master","Мастер Кинжала",
		"Bow Master","Мастер Лука",
		"Sword Master","Мастер Меча",
		"Mace Master","Мастер Булавы",
		"Spell Master","Мастер Заклинаний",
		"Spear Master","Мастер Копья",
		"Magic Master","Мастер Магии",
		"Repair Master","Мастер Ремонта",
		"Lockpick Master","Мастер Отмычки",
		"Key Master","Мастер Ключа",
		"Player Level ", "Уровень Игрока ",

		"Mastery Rank Up", "Уровень Мастерства Повышен",
		"Hunter","Охотник",
		"Hunter Rank Up","Уровень Охотника Повышен",

		"Rat Hunter", "Охотник на Крыс",
		"Destroy # rats with daggers", "Уничтожь # крыс кинжалами",
		"Vampire Hunter", "Охотник на Вампиров",
		"Destroy # bats with bows", "Уничтожь # летучих мышей луками",
		"Skeleton Hunter", "Охотник на Скелетов",
		"Destroy # skeletons with swords", "Уничтожь # скелетов мечами",
		"Golem Hunter", "Охотник на Големов",
		"Destroy # golems with maces", "Уничтожь # големов булавами",
		"Demon Hunter", "Охотник на Демонов",
		"Destroy # demons with spears", "Уничтожь # демонов копьями",
		"Ghost Hunter", "Охотник за Привидениями",
		"Destroy # ghosts with staffs", "Уничтожь # привидений посохами",
		"Loot Hunter", "Охотник за Добычей",
		"Collect # loot items", "Собери # предметов добычи",
		"Weapon Hunter", "Охотник за Оружием",
		"Collect # different weapons", "Собери # различных видов оружия",
		"Dungeon Hunter", "Охотник Подземелий",
		"Complete the # dungeons", "Заверши # подземелий",
		"Skill Hunter", "Охотник за Навыками",
		"Raise a hero to level #", "Подними уровень героя до #",

		//cloud save
		"Save to Cloud","Сохранить в Облаке",
		"Load to Device","Загрузить на Устройство",
		"Cloud Save","Сохранение в Облаке",
		"Tap the <color=" + "#27dd29ff>Save to Cloud</color> to backup your current game to the cloud.\n" +
			"Tap the <color=" + "#ff9738ff>Restore to Device</color> to download your saved game \nfrom the cloud to your device.",
			"Нажмите <color=" + "#27dd29ff>Сохранить в облаке</color>, чтобы создать\n" +
			"резервную копию текущей игры в облаке.\n" +
			"Нажмите <color=" + "#ff9738ff>Загрузить на Устройство</color>, чтобы загрузить\n" +
			"сохраненную игру из облака на ваше устройство.",
		"<color=" + "#ff9738ff>SUCCESS:</color> The game has been loaded from the cloud to your device.",
			"<color=" + "#ff9738ff>УСПЕХ:</color> Игра загружена из облака на ваше устройство.",
		"<color=" + "#d20000ff>FAILURE:</color> The game has not been loaded from the cloud.",
			"<color=" + "#d20000ff>НЕУДАЧА:</color> Игра не загружена из облака.",
		"<color=" + "#ff9738ff>SUCCESS:</color> The game has been saved on the cloud.",
			"<color=" + "#ff9738ff>УСПЕХ:</color> Игра была сохранена в облаке.",
		"<color=" + "#d20000ff>FAILURE:</color> The game has not been saved on the cloud.",
			"<color=" + "#d20000ff>НЕУДАЧА:</color> Игра не была сохранена в облаке.",
		"Select Saved Game","Выберите сохраненную игру",
		"Saved game at ","Сохранена в ",

		//title big style
		"<size=90>O</size>LD <size=80>G</size>OLD <size=80>3D</size>",
		"<size=90>С</size>ТАРОЕ <size=80>З</size>ОЛОТО <size=80>3D</size>",
		
		"Difficulty","Сложность",
		"Target", "Задание",
		"Reward","Награда",
		"Find the exit","Найдите выход",
		"Find stashes","Найдите тайники",
		"Defeat enemies","Победите врагов",
		"Open chests","Откройте сундуки",
		"Collect coins","Собирите монеты",
		"Quest Complete","Задание Завершено",
		
		"You need more diamonds!","Вам нужно больше кристаллов!",
		"You need more money!","Вам нужно больше денег!",

		string.Empty, string.Empty
	};
	
	/// <summary>
	/// Linear search of the English column only, returning the even index of the first exact,
	/// case-sensitive match. A Russian string, a different letter case, a null or a missing key
	/// gives -2, which TranslateStr treats as untranslatable. For example GetLangId("Options")
	/// returns 2.
	/// </summary>
	public static int GetLangId( string s )
	{
		// Stepping by maxLang visits only the English entries, so a Russian text can never match.
		for(int i = 0; i < translatedStrings.Length; i += maxLang)
		{
			if( 0 == string.Compare(s, translatedStrings[i]) )
				return i;
		}
		// -2 is below zero, so TranslateStr and Awake treat it the same as an unresolved index.
		return -2;
	}

	/// <summary>
	/// Turns a pair index into the string for the current language by adding langIndex as a column
	/// offset. With pair 2 ("Options") and langIndex 1 the result is entry 3, "Настройки". Any
	/// negative input returns defStr unchanged, so an unknown text simply stays as it was.
	/// </summary>
	public static string TranslateStr(int langId, string defStr)
	{
		if( langId < 0 )
			return defStr;

		// The column offset. The bounds check below catches an index pushed outside the table by
		// this step and returns defStr instead of throwing.
		langId += langIndex;

		if( langId < 0 || langId >= translatedStrings.Length )
			return defStr;

		return translatedStrings[langId];
	}

	/// <summary>
	/// Looks up the English key, then translates it, falling back to s itself when s is not a known
	/// key. Translate("Back") gives "Назад" in Russian and "Back" in English.
	/// </summary>
	public static string Translate(string s)
	{
		return TranslateStr( GetLangId(s), s);
	}

	//translate all words devited by space symbol
	public static string TranslateByWords(string s)
	{
		// A null input gives an empty string rather than an exception.
		if( null == s )
			return string.Empty;

		// The text is split into lines first and then each line into words, so the original line
		// breaks and single spaces stay in place while each word is translated on its own. Only
		// one-word keys can match this way: "Level 5" becomes "Уровень 5" in Russian, but in a
		// phrase such as Main Menu neither word is found.
		string[] lines = s.Split("\n"[0]);

		string[] words;
		string res = string.Empty;
		for(int i = 0; i < lines.Length; i++)
		{
			// Separators are added only between items, so no extra newline or space appears at the
			// start or end of the result.
			if( i > 0 )
				res += "\n";

			words = lines[i].Split(" "[0]);
			for(int k = 0; k < words.Length; k++)
			{
				if( k > 0 )
					res += " ";

				// Consecutive spaces produce empty words, which come back empty, so the original
				// spacing is preserved.
				res += Translate( words[k] );
			}
		}

		return res;
	}

	/// <summary>
	/// Reports the code of the current column. Anything other than 1, including the unset -1, is
	/// reported as en.
	/// </summary>
	public static string GetLanguage()
	{
		return ( langIndex == 1 ? "ru" : "en" );
	}

	/// <summary>
	/// Selects the column whose code matches langStr without regard to case, so "RU" works. An
	/// unknown code leaves langIndex unchanged, and a null string throws from ToLower. It only sets
	/// the index: visible texts keep their old language until something refreshes them, for example
	/// BroadcastUpdateLanguage.
	/// </summary>
	public static void SetLanguage(string langStr)
	{
		langStr = langStr.ToLower();
	
		for(int i = 0; i < langStrings.Length; i++)
		if( langStr == langStrings[i] )
		{
			langIndex = i;
			break;
		}
	}

	/// <summary>
	/// Depth-first walk of r and all its children, active or not. On each object it refreshes the
	/// first GUIMenuControl, LanguageControl and PlayerActionObject found. Visiting inactive
	/// children matters because UpdateLanguage may have hidden an object for the other language and
	/// must be able to show it again.
	/// </summary>
	static void SetRootLanguage( GameObject r )
	{
		if( r == null )
			return;
	
		// An exception from the menu refresh is logged with the object's name and swallowed, so
		// one failing menu does not stop the rest of the tree. The other two refresh calls below
		// are not protected this way.
		try
		{
			Component obj = r.GetComponent(typeof(GUIMenuControl));
			if( obj != null )
				(obj as GUIMenuControl).UpdateLanguage();
		}
		catch(System.Exception ex)
		{
			print( r.name + " " + ex );
		}
	
		// UpdateLanguage is virtual, so a subclass placed on this object runs its own override
		// here.
		Component comp = r.GetComponent(typeof(LanguageControl));
		if( comp != null )
			(comp as LanguageControl).UpdateLanguage();

		comp = r.GetComponent(typeof(PlayerActionObject));
		if( comp != null )
			(comp as PlayerActionObject).UpdateLanguage();

		for(int i = 0; i < r.transform.childCount; i++)
			SetRootLanguage( r.transform.GetChild( i ).gameObject );
	}

	/// <summary>
	/// Cycles the shared language through langStrings in order (0, 1, 0 and so on); from the unset
	/// -1 it goes to 0, English. It then refreshes the object named GameManager and every root
	/// object of every loaded scene.
	/// </summary>
	public static void NextLanguage()
	{
		int i;
		langIndex++;
	
		if( langIndex >= langStrings.Length )
			langIndex = 0;

		// GameObject.Find returns only an active object with that name; if none exists,
		// SetRootLanguage returns at once. If GameManager is itself a scene root, the loop below
		// visits it a second time.
		SetRootLanguage( GameObject.Find("GameManager") );

		GameObject[] rootObjs;
		// sceneCount counts every loaded scene, so additively loaded scenes are refreshed too.
		for(int k = 0; k < SceneManager.sceneCount; k++)
		{
			rootObjs = SceneManager.GetSceneAt(k).GetRootGameObjects();
			if( rootObjs != null )
			for(i = 0; i < rootObjs.Length; i++)
				SetRootLanguage( rootObjs[i] );
		}
	}

	/// <summary>
	/// Maps Russian, Ukrainian and Belarusian system languages to the Russian column and every
	/// other language to English. Awake calls it only while no language has been chosen.
	/// </summary>
	public static void SetLanguageFromSystem()
	{
		// Russian
		if( Application.systemLanguage == SystemLanguage.Russian ||
			Application.systemLanguage == SystemLanguage.Ukrainian ||
				Application.systemLanguage == SystemLanguage.Belarusian)
		{
			SetLanguage("ru");
		}
		else           
			SetLanguage("en");
	}

	/// <summary>
	/// Sends UpdateLanguage to every script on obj and its children that defines it.
	/// DontRequireReceiver keeps objects without such a method from raising an error. Unlike
	/// NextLanguage, this reaches any script type, but only below obj.
	/// </summary>
	public static void BroadcastUpdateLanguage( GameObject obj)
	{
		obj.BroadcastMessage("UpdateLanguage",
		                     SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Rewrites the label from the stored pair index, passing the current text as the fallback, so
	/// an unknown label keeps its text. Because langId points at the English entry, switching back
	/// and forth always lands on the right column.
	/// </summary>
	public virtual void UpdateLanguage()
	{
		if( text != null && langId >= 0 )
		{
			text.text = TranslateStr(langId, text.text);
		}
	
		// For each language code, an object whose name contains -en or -ru after its first
		// character is made active only while that language is current; for example, Banner-ru
		// shows only in Russian. This runs on every refresh, so visibility follows each language
		// change.
		for(int i = 0; i < langStrings.Length; i++)
		if( gameObject.name.IndexOf( "-" + langStrings[i]) > 0 )
			gameObject.SetActive( langIndex == i );
	}

    /// <summary>
    /// Makes the first-time language choice once for the whole game, then finds the label and
    /// resolves its pair index from the text as authored. The lookup must happen before any
    /// translation has changed the text, since only English text can be found. Start, which Unity
    /// calls after Awake, then applies the translation.
    /// </summary>
    public virtual void Awake()
	{
		if(langIndex == -1 )
			SetLanguageFromSystem();
		
		// Only fills in text when it was not set in the Inspector; GetComponent takes the first
		// GUIText on this object.
		if( null == text )
			text = (GUIText)(GetComponent( typeof(GUIText) ));

		if( null != text && langId < 0 )
			langId = GetLangId( text.text );
	}

    /// <summary>
    /// Applies the current language as soon as the object starts, using the pair index Awake
    /// resolved.
    /// </summary>
    public virtual void Start() { UpdateLanguage(); }

    /// <summary>
    /// Returns the label text, first running the Awake and Start steps by hand if the language, the
    /// label or its pair index is not ready. This lets it be called before Unity has started this
    /// component. A label whose text is not in the table keeps a negative langId and repeats that
    /// work on each call. With no GUIText at all, the result is an empty string.
    /// </summary>
    public virtual string GetText()
    {
		if( langIndex == -1 || text == null || langId < 0 )
        {
			Awake();
			Start();
		}

		return ( text == null ? string.Empty : text.text );
    }
}
