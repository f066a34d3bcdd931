create table login (id integer primary key autoincrement, Nome text, Usuario text, email text, senha text);
create table imgcompartilhada (id integer primary key autoincrement, idUsuario integer, caminhoImg text);
